// Stand-in for Unity's UnityEngine.GameObject (the engine is not on this machine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _asset;
		internal bool _kept;
		Transform _transform;

		public GameObject() : this("New Game Object", true) { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool root)
		{
			this.name = name;
			// Every object gets a RectTransform, where Unity gives plain objects a Transform.
			_transform = new RectTransform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (root) Engine._roots.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool activeInHierarchy
		{
			get
			{
				if (!_activeSelf || _destroyed) return false;
				Transform p = _transform._parent;
				return p is null ? !_asset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool before = activeInHierarchy;
			_activeSelf = value;
			if (activeInHierarchy != before) Engine.Propagate(this, !before);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			if (c is MonoBehaviour) EmptyCollections(c);
			if (c is Behaviour && activeInHierarchy) Engine.Activate((Behaviour)c);
			return c;
		}

		// Unity's serializer leaves serialized arrays and lists of a new script empty, not null.
		static void EmptyCollections(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
		}

		// As the scenes are not written, a concrete component that the object lacks is added.
		public T GetComponent<T>()
		{
			Component c = GetComponent(typeof(T));
			Type t = typeof(T);
			if (c is null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface) c = AddComponent(t);
			return (T)(object)c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c) && !c._destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
				if (c is T && !c._destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			// This object's own components are checked even when it is inactive; Unity returns a
			// component only from an active object.
			Component c = GetComponent(typeof(T));
			if (!(c is null)) return (T)(object)c;
			foreach (Transform child in _transform._children)
			{
				if (!child.gameObject.activeInHierarchy) continue;
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (!(c is MonoBehaviour) || c._destroyed || !activeInHierarchy) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// The object at path; the missing part of the path is made (the scenes are not written).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new char[] { '/' }, 2);
			// Only root objects are matched by name, active or not; Unity's Find searches active
			// objects at any depth when the name has no '/'.
			GameObject root = Engine._roots.Find(g => g.name == parts[0]);
			if (root is null) root = new GameObject(parts[0]);
			return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
		}
	}
}
