// Stand-in for the Unity engine's GameObject (not rebuilt here): a named node with components, activation and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;   // part of a prefab or other asset: no callbacks, no Update
		bool active = true;
		Transform mTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool addToScene)
		{
			this.name = name;
			isAsset = Engine.MakingAssets;
			mTransform = new Transform();
			mTransform.go = this;
			components.Add(mTransform);
			if (addToScene)
				Engine.AddRoot(this);
		}

		public Transform transform => mTransform;

		public bool activeSelf => active;

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = mTransform.parentTransform;
				return active && !dead && (parent == null || parent.go.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this);
		}

		internal void SetActiveSilently(bool value) => active = value;

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.dead && c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.dead && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (!c.dead && c is T)
					found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		// Depth first, this object first; like Unity, only objects active in the hierarchy count unless includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (includeInactive || activeInHierarchy)
			{
				T own = GetComponent<T>();
				if (own != null)
					return own;
			}
			foreach (Transform child in mTransform.children)
			{
				T found = child.go.GetComponentInChildren<T>(includeInactive);
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return mTransform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Register(c);
			Engine.RefreshComponent(c);
			return c;
		}

		public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options);

		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options);
	}
}
