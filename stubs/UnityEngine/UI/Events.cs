// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (the engine is not on this machine).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
				call();
		}
	}
}
