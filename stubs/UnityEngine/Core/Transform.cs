// Stand-in for Unity's UnityEngine.Transform and RectTransform (the engine is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Plain values: the world position and angles are the parent's plus the local ones (no rotation math).
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> _children = new List<Transform>();
		Vector3 _localPosition, _localEulerAngles, _localScale = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent is null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent is null ? value : value - _parent.position; }
		}

		public Vector3 eulerAngles
		{
			get { return _parent is null ? _localEulerAngles : _parent.eulerAngles + _localEulerAngles; }
			set { _localEulerAngles = _parent is null ? value : value - _parent.eulerAngles; }
		}

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			GameObject go = gameObject;
			bool before = go.activeInHierarchy;
			Vector3 world = position;
			if (_parent is null) Engine._roots.Remove(go);
			else _parent._children.Remove(this);
			_parent = parent;
			if (parent is null) Engine._roots.Add(go);
			else parent._children.Add(this);
			if (worldPositionStays) position = world;
			if (go.activeInHierarchy != before) Engine.Propagate(go, !before);
		}

		// The child at a '/'-separated path; the missing part is made (the scenes are not written).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = t._children.Find(c => c.name == part);
				if (next is null)
				{
					next = new GameObject(part, false).transform;
					next._parent = t;
					t._children.Add(next);
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Maps straight onto localPosition, whereas in Unity the anchored position is measured
		/// from the anchors and depends on the anchors and the pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get; set; }
	}
}
