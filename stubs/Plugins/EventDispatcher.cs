// Stand-in for the Android Native plugin's event base (plain stand-in): Singleton<T>, EventDispatcher, CEvent, handler delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
	public object data { get; private set; }

	public CEvent(object data)
	{
		this.data = data;
	}
}

public class EventDispatcher : MonoBehaviour
{
	private readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, EventHandlerFunction handler)
	{
		Add(eventName, handler);
	}

	public void addEventListener(string eventName, DataEventHandlerFunction handler)
	{
		Add(eventName, handler);
	}

	public void removeEventListener(string eventName, EventHandlerFunction handler)
	{
		Remove(eventName, handler);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction handler)
	{
		Remove(eventName, handler);
	}

	public void dispatch(string eventName)
	{
		dispatch(eventName, null);
	}

	// Handlers run at once, in the order they were added; a handler may add or remove listeners meanwhile.
	public void dispatch(string eventName, object data)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			return;
		}
		CEvent e = new CEvent(data);
		foreach (Delegate handler in list.ToArray())
		{
			if (handler is EventHandlerFunction)
			{
				((EventHandlerFunction)handler)();
			}
			else
			{
				((DataEventHandlerFunction)handler)(e);
			}
		}
	}

	private void Add(string eventName, Delegate handler)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			listeners[eventName] = list = new List<Delegate>();
		}
		list.Add(handler);
	}

	private void Remove(string eventName, Delegate handler)
	{
		List<Delegate> list;
		if (listeners.TryGetValue(eventName, out list))
		{
			list.Remove(handler);
		}
	}
}

public class Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	private static T made;

	// Made on first use on a new GameObject named after the type; made again if the old one was destroyed.
	public static T instance
	{
		get
		{
			if (made == null)
			{
				made = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return made;
		}
	}

	// True once the instance was made and then destroyed (Unity's == null on a destroyed object).
	public static bool IsDestroyed
	{
		get { return (object)made != null && made == null; }
	}
}
