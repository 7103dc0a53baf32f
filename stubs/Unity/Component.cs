// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not rebuilt here), with coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;    // Awake has run
		internal bool isOn;      // OnEnable has run and OnDisable has not run since
		internal bool started;   // Start has run

		public GameObject gameObject => go;

		public Transform transform => go == null ? null : go.transform;

		internal override string GetName() { return go == null ? null : go.name; }
		internal override void SetName(string value) { if (go != null) go.name = value; }

		internal override void ResetForClone()
		{
			base.ResetForClone();
			go = null;
			awoken = false;
			isOn = false;
			started = false;
		}

		public T GetComponent<T>() => go.GetComponent<T>();

		public void SendMessage(string methodName) => go.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				Engine.RefreshComponent(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines;

		internal override void ResetForClone()
		{
			base.ResetForClone();
			routines = null;
		}

		// The first step runs now; the rest frame by frame (see Engine.Frame).
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

		// Finds the coroutine method by name, private ones and base classes included.
		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
					return StartCoroutine((IEnumerator)m.Invoke(this, null));
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// A running coroutine.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;      // not before this frame
		internal double resumeTime;    // not before this scaled time (WaitForSeconds)
		internal bool done;
	}
}
