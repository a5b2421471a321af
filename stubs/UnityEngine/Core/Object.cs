// Stand-in for Unity's UnityEngine.Object (the engine is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static void Destroy(Object obj)
		{
			if (!(obj is null)) Engine._toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// The object's root is marked, so a child keeps its whole hierarchy; Unity applies
			// this only to root objects and warns for others.
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (!(go.transform._parent is null)) go = go.transform._parent.gameObject;
			go._kept = true;
		}

		// Copies the hierarchy of original (a GameObject or a component's object) as a new root with every
		// component's fields; references into the hierarchy point at the copies.
		public static T Instantiate<T>(T original) where T : Object
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = CopyObject(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Engine._roots.Add(copy);
			if (copy.activeInHierarchy) Engine.Propagate(copy, true);
			return (T)map[original];
		}

		static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go._activeSelf = src._activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			if (!(parent is null)) { go.transform._parent = parent; parent._children.Add(go.transform); }
			foreach (Component c in src._components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._gameObject = go;
				go._components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform._children) CopyObject(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v is Object && map.TryGetValue(v, out m)) return m;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			// Other references, such as plain class instances, are shared with the original; Unity
			// copies serializable classes by value.
			return v;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }

		public override int GetHashCode() { return base.GetHashCode(); }
	}
}
