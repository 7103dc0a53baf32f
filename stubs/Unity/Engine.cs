// Stand-in for the Unity player (not rebuilt here): the scene, lifecycle calls, the frame loop, coroutines, SendMessage and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly List<GameObject> sceneRoots = new List<GameObject>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<Component> live = new List<Component>();   // scene components, in creation order
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), MethodInfo[]> receivers = new Dictionary<(Type, string), MethodInfo[]>();
		static bool building;
		static int assetDepth;

		internal static double time;
		internal static float deltaTime;
		internal static float unscaledDeltaTime;
		internal static float timeScale = 1f;
		internal static int frameCount;

		public static bool quitRequested;

		// Exceptions thrown by game code inside engine calls; like Unity they are logged and the game goes on.
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static bool MakingAssets => assetDepth > 0;

		public static IEnumerable<GameObject> roots => sceneRoots.FindAll(g => !g.dead);

		public static void BuildScene(Action build)
		{
			bool outer = building;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = outer;
			}
			if (building)
				return;
			// Per component in creation order: Awake, then OnEnable (as Unity does for a loaded scene).
			foreach (Component c in live.ToArray())
				RefreshComponent(c);
		}

		public static GameObject BuildPrefab(string path, Func<GameObject> build)
		{
			GameObject root;
			assetDepth++;
			try
			{
				root = build();
			}
			finally
			{
				assetDepth--;
			}
			RegisterAsset(path, root);
			return root;
		}

		public static void RegisterAsset(string path, Object asset)
		{
			GameObject g = asset as GameObject;
			if (g != null)
			{
				foreach (GameObject part in Subtree(g))
					part.isAsset = true;
				RemoveRoot(g);
				live.RemoveAll(c => c.go.isAsset);
			}
			assets[path] = asset;
		}

		public static void KeyDown(KeyCode key) => keysQueued.Add(key);

		internal static bool IsKeyDown(KeyCode key) => keysDown.Contains(key);

		/// <summary>
		/// Unity caps Time.deltaTime at Time.maximumDeltaTime, but here a frame always advances by
		/// the full seconds given.
		/// </summary>
		public static void Frame(float seconds)
		{
			frameCount++;
			unscaledDeltaTime = seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
			keysDown = keysQueued;
			keysQueued = new HashSet<KeyCode>();

			// Start before the first Update; objects made inside a Start get theirs in the same frame.
			bool startedAny = true;
			while (startedAny)
			{
				startedAny = false;
				foreach (Component c in live.ToArray())
				{
					if (c.isOn && !c.started && !c.dead)
					{
						c.started = true;
						startedAny = true;
						Call(c, "Start");
					}
				}
			}
			// Only Start and Update run in this loop. Unity also calls FixedUpdate and LateUpdate
			// each frame, and this loop never does.
			foreach (Component c in live.ToArray())
			{
				if (c.started && c.isOn && !c.dead)
					Call(c, "Update");
			}
			StepRoutines();
			DestroyDoomed();
			keysDown.Clear();
		}

		public static void Reset()
		{
			foreach (Component c in live)
				c.dead = true;
			foreach (GameObject g in sceneRoots)
				KillTree(g);
			foreach (Object a in assets.Values)
			{
				if (a is GameObject)
					KillTree((GameObject)a);
				else if (!ReferenceEquals(a, null))
					a.dead = true;
			}
			sceneRoots.Clear();
			assets.Clear();
			live.Clear();
			running.Clear();
			doomed.Clear();
			keysQueued.Clear();
			keysDown.Clear();
			exceptions.Clear();
			building = false;
			assetDepth = 0;
			time = 0;
			deltaTime = 0;
			unscaledDeltaTime = 0;
			timeScale = 1f;
			frameCount = 0;
			quitRequested = false;
		}

		static void KillTree(GameObject root)
		{
			foreach (GameObject g in Subtree(root))
			{
				g.dead = true;
				foreach (Component c in g.components)
					c.dead = true;
			}
		}

		// ---- scene bookkeeping ----

		internal static void AddRoot(GameObject g)
		{
			if (!g.isAsset && IndexOf(sceneRoots, g) < 0)
				sceneRoots.Add(g);
		}

		internal static void RemoveRoot(GameObject g)
		{
			int i = IndexOf(sceneRoots, g);
			if (i >= 0)
				sceneRoots.RemoveAt(i);
		}

		static int IndexOf<T>(List<T> list, T item) where T : class
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (ReferenceEquals(list[i], item))
					return i;
			}
			return -1;
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(root.transform, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform child in t.children)
				Collect(child, list);
		}

		internal static void Register(Component c)
		{
			if (!c.go.isAsset)
				live.Add(c);
		}

		// ---- lifecycle ----

		// Brings every component under `g` in line with its object's activation (after SetActive or a parent change).
		internal static void Refresh(GameObject g)
		{
			if (building || g.isAsset)
				return;
			foreach (GameObject part in Subtree(g))
			{
				foreach (Component c in part.components.ToArray())
				{
					if (!(c is Transform))
						RefreshComponent(c);
				}
			}
		}

		// Awake the first time the object is active in the hierarchy; OnEnable/OnDisable when "active and enabled" changes.
		internal static void RefreshComponent(Component c)
		{
			GameObject g = c.go;
			if (building || ReferenceEquals(g, null) || g.isAsset || c.dead || g.dead)
				return;
			if (!c.awoken && g.activeInHierarchy)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			bool on = c.awoken && !c.dead && g.activeInHierarchy && (b == null || b.enabled);
			if (on && !c.isOn)
			{
				c.isOn = true;
				Call(c, "OnEnable");
			}
			else if (!on && c.isOn)
			{
				c.isOn = false;
				Call(c, "OnDisable");
			}
			// Deactivating the object (not disabling the script) stops its coroutines, as in Unity.
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !g.activeInHierarchy)
				StopRoutines(mb);
		}

		static MethodInfo FindCallback(Type type, string name)
		{
			MethodInfo m;
			if (callbacks.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
			callbacks[(type, name)] = m;
			return m;
		}

		static void Call(Component c, string name)
		{
			MethodInfo m = FindCallback(c.GetType(), name);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e, c.GetType().Name + "." + name);
			}
		}

		static void Report(Exception e, string where)
		{
			exceptions.Add(e);
			string trace = e.StackTrace;
			string top = trace == null ? "" : " " + trace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ")" + top);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			Coroutine r = new Coroutine();
			r.owner = owner;
			r.routine = routine;
			if (owner.routines == null)
				owner.routines = new List<Coroutine>();
			owner.routines.Add(r);
			running.Add(r);
			Step(r);
			return r;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			if (owner.routines == null || owner.routines.Count == 0)
				return;
			foreach (Coroutine r in owner.routines)
				r.done = true;
			owner.routines.Clear();
		}

		static void Finish(Coroutine r)
		{
			r.done = true;
			if (r.owner.routines != null)
				r.owner.routines.Remove(r);
		}

		// Runs one step: up to the next yield.
		static void Step(Coroutine r)
		{
			bool more;
			try
			{
				more = r.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e, r.owner.GetType().Name + " coroutine " + r.routine.GetType().Name);
				Finish(r);
				return;
			}
			if (!more)
			{
				Finish(r);
				return;
			}
			// null or anything else: the next frame; WaitForSeconds: also that much scaled time.
			r.resumeFrame = frameCount + 1;
			// Unity waits for a yielded Coroutine to finish, and for WaitForEndOfFrame or
			// WaitForFixedUpdate to reach their points in the frame. This stub resumes all of them
			// on the next frame, like null.
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeTime = wait == null ? 0 : time + wait.seconds;
		}

		static void StepRoutines()
		{
			foreach (Coroutine r in running.ToArray())
			{
				if (r.done)
					continue;
				if (r.owner.dead || !r.owner.go.activeInHierarchy)
				{
					Finish(r);
					continue;
				}
				// The small tolerance absorbs float rounding of summed frame times.
				if (frameCount < r.resumeFrame || time + 1e-5 < r.resumeTime)
					continue;
				Step(r);
			}
			running.RemoveAll(r => r.done);
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj)
		{
			if (obj == null || obj.doomed)
				return;
			obj.doomed = true;
			doomed.Add(obj);
		}

		static void DestroyDoomed()
		{
			if (doomed.Count == 0)
				return;
			while (doomed.Count > 0)
			{
				Object[] batch = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			live.RemoveAll(c => c.dead);
		}

		static void DestroyNow(Object o)
		{
			if (o.dead)
				return;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if (g != null)
			{
				List<GameObject> tree = Subtree(g);
				foreach (GameObject part in tree)
				{
					foreach (Component c in part.components.ToArray())
						Disable(c);
				}
				foreach (GameObject part in tree)
				{
					foreach (Component c in part.components.ToArray())
						Kill(c);
					part.dead = true;
				}
				Transform parent = g.transform.parentTransform;
				if (parent != null)
				{
					parent.children.Remove(g.transform);
					g.transform.parentTransform = null;
				}
				else
				{
					RemoveRoot(g);
				}
			}
			else if (comp != null)
			{
				Disable(comp);
				Kill(comp);
				comp.go.components.Remove(comp);
			}
			else
			{
				o.dead = true;
			}
		}

		static void Disable(Component c)
		{
			if (c.isOn)
			{
				c.isOn = false;
				Call(c, "OnDisable");
			}
		}

		static void Kill(Component c)
		{
			if (c.dead)
				return;
			if (c.awoken)
				Call(c, "OnDestroy");
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				StopRoutines(mb);
			c.dead = true;
		}

		// ---- SendMessage ----

		static MethodInfo[] Receivers(Type type, string name)
		{
			MethodInfo[] found;
			if (receivers.TryGetValue((type, name), out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						list.Add(m);
				}
			}
			found = list.ToArray();
			receivers[(type, name)] = found;
			return found;
		}

		static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue, out object[] args)
		{
			args = null;
			if (hasValue)
			{
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != 1)
						continue;
					Type p = ps[0].ParameterType;
					bool fits = value == null ? (!p.IsValueType || Nullable.GetUnderlyingType(p) != null) : p.IsInstanceOfType(value);
					if (fits)
					{
						args = new object[] { value };
						return m;
					}
				}
			}
			foreach (MethodInfo m in methods)
			{
				if (m.GetParameters().Length == 0)
					return m;
			}
			return null;
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
		{
			int receiversFound = 0;
			if (g.activeInHierarchy)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c.dead || c is Transform)
						continue;
					MethodInfo[] methods = Receivers(c.GetType(), name);
					if (methods.Length == 0)
						continue;
					receiversFound++;
					object[] args;
					MethodInfo m = Pick(methods, value, hasValue, out args);
					if (m == null)
					{
						Debug.LogError("SendMessage " + name + ": " + c.GetType().Name + "." + name + " does not take a " + value.GetType().Name);
						continue;
					}
					try
					{
						m.Invoke(c, args);
					}
					catch (TargetInvocationException e)
					{
						Report(e.InnerException ?? e, c.GetType().Name + "." + name);
					}
				}
			}
			if (receiversFound == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- assets and Instantiate ----

		internal static Object LoadAsset(string path, Type type)
		{
			Object found;
			if (assets.TryGetValue(path, out found) && found != null && type.IsInstanceOfType(found))
				return found;
			// Unity's Resources.Load gives null for a path with no asset. This stub gives null
			// only when the requested type cannot hold a Texture2D, and makes a texture otherwise.
			if (found == null && type.IsAssignableFrom(typeof(Texture2D)))
			{
				// No art here: a blank placeholder texture named after the path, kept like a loaded asset.
				Texture2D placeholder = new Texture2D(1, 1);
				placeholder.name = path;
				assets[path] = placeholder;
				return placeholder;
			}
			return null;
		}

		internal static Object Instantiate(Object original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject g = original as GameObject;
			Component comp = original as Component;
			if (g == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.ResetForClone();
				CopyFields(copy, typeof(Object), map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = CloneTree(g ?? comp.go, parent, map);
			Enter(root);
			return g != null ? root : (Object)map[comp];
		}

		// Runs the callbacks of an object that just entered the scene (Instantiate, NGUITools.AddChild).
		internal static void Enter(GameObject root) => Refresh(root);

		internal static GameObject CloneTree(GameObject src, Transform parent)
		{
			return CloneTree(src, parent, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		}

		// Copies the tree without callbacks; references to objects inside the tree point to the copies.
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			List<Component> copies = new List<Component>();
			GameObject root = CopyObject(src, map, copies);
			root.name = src.name + "(Clone)";
			foreach (Component c in copies)
				CopyFields(c, typeof(MonoBehaviour), map);
			if (parent != null)
			{
				root.transform.parentTransform = parent;
				parent.children.Add(root.transform);
			}
			else
			{
				AddRoot(root);
			}
			return root;
		}

		static GameObject CopyObject(GameObject src, Dictionary<object, object> map, List<Component> copies)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.SetActiveSilently(src.activeSelf);
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localScale = st.localScale;
			dt.eulerAngles = st.eulerAngles;
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.dead)
					continue;
				Component copy = (Component)c.ShallowCopy();
				copy.ResetForClone();
				copy.go = dst;
				dst.components.Add(copy);
				Register(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in st.children)
			{
				GameObject childCopy = CopyObject(child.go, map, copies);
				childCopy.transform.parentTransform = dt;
				dt.children.Add(childCopy.transform);
			}
			return dst;
		}

		// Gives the copy its own arrays and lists and points Object references found in `map` to the copies.
		// Fields of the engine's own base classes (from `stop` up) are left alone.
		static void CopyFields(object copy, Type stop, Dictionary<object, object> map)
		{
			for (Type t = copy.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.FieldType.IsValueType || f.FieldType == typeof(string))
						continue;
					object value = f.GetValue(copy);
					object mapped = Remap(value, map);
					if (!ReferenceEquals(value, mapped))
						f.SetValue(copy, mapped);
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
					{
						object e = copy.GetValue(i);
						if (e is Object && map.TryGetValue(e, out mapped))
							copy.SetValue(mapped, i);
					}
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value)
					list.Add(e is Object && map.TryGetValue(e, out mapped) ? mapped : e);
				return list;
			}
			// Any other reference value, such as an instance of a plain serializable class, stays
			// shared between the original and the copy here. Unity's Instantiate gives the copy
			// its own instance.
			return value;
		}
	}
}
