// The host's side of the engine stand-in: scenes, prefabs, frames and input, used by stubs/Player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> _roots = new List<GameObject>();
		internal static List<Object> _toDestroy = new List<Object>();
		internal static List<Coroutine> _coroutines = new List<Coroutine>();
		internal static Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		internal static Dictionary<string, Sprite[]> _sprites = new Dictionary<string, Sprite[]>();
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static string _pendingScene;
		internal static string _scene;
		static int _frame;

		public static Action<string> Output = Console.WriteLine;

		public static void Print(string line) { Output(line); }

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		public static void RegisterPrefab(string path, GameObject prefab)
		{
			_roots.Remove(prefab);
			prefab._asset = true;
			_prefabs[path] = prefab;
		}

		public static void RegisterSprites(string path, Sprite[] sprites) { _sprites[path] = sprites; }

		public static void LoadScene(string name)
		{
			Action build;
			if (!_scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in _roots.ToArray())
				if (!go._kept) DestroyNow(go);
			_scene = name;
			Print("scene " + name);
			build();
		}

		/// <summary>
		/// Each behaviour gets Start, Update and OnGUI once per frame; unlike Unity, FixedUpdate
		/// and LateUpdate are never called, and OnGUI runs once rather than once per GUI event.
		/// </summary>
		public static void Frame()
		{
			_frame++;
			// What was destroyed between frames (by the host, a command or a scene's Awake) is gone before this one, as in Unity.
			DestroyPending();
			List<Behaviour> all = All();
			foreach (Behaviour b in all)
				if (!b._started && Live(b)) { b._started = true; Call(b, "Start"); }
			foreach (Behaviour b in all)
				if (b._started && Live(b)) Call(b, "Update");
			foreach (Coroutine c in _coroutines.ToArray())
				if (!c._done && c._frame != _frame && !(c._wait is WaitForEndOfFrame) && Ready(c)) Step(c);
			foreach (Behaviour b in all)
				if (Live(b)) Call(b, "OnGUI");
			foreach (Coroutine c in _coroutines.FindAll(c => c._wait is WaitForEndOfFrame))
				if (!c._done) Step(c);
			DestroyPending();
			if (_pendingScene != null)
			{
				string name = _pendingScene;
				_pendingScene = null;
				LoadScene(name);
			}
			Time._time += Time.deltaTime;
			Input._touches = new Touch[0];
			Input._mouseDown = Input._mouseUp = false;
			GUI._clicked = null;
		}

		static void DestroyPending()
		{
			while (_toDestroy.Count > 0)
			{
				Object[] list = _toDestroy.ToArray();
				_toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		// The scene's root objects (those kept across loads too), for the host's `show`.
		public static GameObject[] Roots() { return _roots.ToArray(); }

		// The object's component of type T, without adding one as GetComponent<T> does.
		public static T Has<T>(GameObject go) where T : Component { return go.GetComponent(typeof(T)) as T; }

		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			Input._touches = new Touch[] { new Touch { phase = phase, position = position } };
		}

		public static void SetMouse(Vector3 position, bool down, bool up)
		{
			Input.mousePosition = position;
			Input._mouseDown = down;
			Input._mouseUp = up;
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (Behaviour b in All())
				if (Live(b)) Call(b, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			foreach (GameObject go in _roots.ToArray()) DestroyNow(go);
			_toDestroy.Clear();
			_coroutines.Clear();
			_pendingScene = null;
			_scene = null;
			_frame = 0;
			Time._time = 0;
			Input._touches = new Touch[0];
			Input._mouseDown = Input._mouseUp = false;
			Input.mousePosition = Vector3.zero;
		}

		// Every behaviour of the scene, kept objects' too.
		static List<Behaviour> All()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in _roots) Collect(go, list);
			return list;
		}

		static void Collect(GameObject go, List<Behaviour> list)
		{
			foreach (Component c in go._components)
				if (c is Behaviour) list.Add((Behaviour)c);
			foreach (Transform child in go.transform._children) Collect(child.gameObject, list);
		}

		static bool Live(Behaviour b) { return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		// Lifecycle when an object becomes active (Awake once, OnEnable) or inactive (OnDisable, its coroutines stop).
		internal static void Propagate(GameObject go, bool active)
		{
			Transform[] children = go.transform._children.ToArray();
			foreach (Component c in go._components.ToArray())
			{
				if (go.activeInHierarchy != active) return;
				Behaviour b = c as Behaviour;
				if (b is null || b._destroyed) continue;
				if (active) Activate(b);
				else if (b._awoken) Deactivate(b);
			}
			foreach (Transform child in children)
				if (child.gameObject._activeSelf && ReferenceEquals(child._parent, go.transform)) Propagate(child.gameObject, active);
		}

		internal static void Activate(Behaviour b)
		{
			if (!b._awoken) { b._awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b._destroyed) Call(b, "OnEnable");
		}

		static void Deactivate(Behaviour b)
		{
			if (b.enabled) Call(b, "OnDisable");
			if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
		}

		static void DestroyNow(Object o)
		{
			if (o._destroyed) return;
			GameObject go = o as GameObject;
			if (go is null)
			{
				Component c = (Component)o;
				if (c is Behaviour) Release((Behaviour)c, c.gameObject.activeInHierarchy);
				c.gameObject._components.Remove(c);
				c._destroyed = true;
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go._components.ToArray())
				if (c is Behaviour) Release((Behaviour)c, active);
			Transform p = go.transform._parent;
			if (p is null) _roots.Remove(go);
			else p._children.Remove(go.transform);
			go._destroyed = true;
			foreach (Component c in go._components) c._destroyed = true;
		}

		static void Release(Behaviour b, bool active)
		{
			if (!b._awoken || b._destroyed) return;
			if (active) Deactivate(b);
			else if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
			Call(b, "OnDestroy");
		}

		static bool Ready(Coroutine c)
		{
			if (c._wait is WaitForSeconds) return Time._time >= c._until - 1e-6;
			if (c._wait is Coroutine) return ((Coroutine)c._wait)._done;
			return true;
		}

		// Runs a coroutine to its next yield; a yielded IEnumerator runs nested, as a coroutine of its own.
		internal static void Step(Coroutine c)
		{
			c._frame = _frame;
			while (!c._done)
			{
				IEnumerator e = c._stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Report(ex); more = false; c._stack.Clear(); }
				if (c._done) return;
				if (!more)
				{
					if (c._stack.Count > 0) c._stack.Pop();
					if (c._stack.Count == 0) { c._done = true; _coroutines.Remove(c); }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { c._stack.Push((IEnumerator)y); continue; }
				c._wait = y;
				if (y is WaitForSeconds) c._until = Time._time + ((WaitForSeconds)y)._seconds;
				return;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!_methods.TryGetValue(type, out byName)) _methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
			byName[name] = m;
			return m;
		}

		internal static void Call(Behaviour b, string method, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), method);
			if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : args);
		}

		// An exception in a callback is printed and the frame goes on, as Unity logs it.
		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
		}

		/// <summary>
		/// Prints only the first stack line outside System, where Unity logs the whole trace.
		/// </summary>
		static void Report(Exception ex)
		{
			string at = Array.Find((ex.StackTrace ?? "").Split('\n'), l => !l.Trim().StartsWith("at System."));
			Print("exception: " + ex.GetType().Name + ": " + ex.Message + " " + (at ?? "").Trim());
		}
	}
}
