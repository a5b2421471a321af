// Stand-in for Unity's UnityEngine.Animator and Animation: they keep their parameters; nothing is animated (the engine is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;
		[NonSerialized] private Dictionary<string, bool> _params = new Dictionary<string, bool>();

		public void SetTrigger(string name)
		{
			_params[name] = true;
		}

		public void SetBool(string name, bool value)
		{
			_params[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return _params.TryGetValue(name, out value) && value;
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
	}
}
