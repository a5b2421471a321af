// Stand-in for Unity's UnityEngine.MonoBehaviour and coroutines (the engine is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield now; Engine.Frame resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c._owner = this;
			c._stack.Push(routine);
			Engine._coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }));
		}

		/// <summary>
		/// This stub stops the given coroutine whatever MonoBehaviour started it, while Unity stops
		/// a coroutine only when StopCoroutine is called on the MonoBehaviour that started it.
		/// </summary>
		public void StopCoroutine(Coroutine routine)
		{
			routine._done = true;
			Engine._coroutines.Remove(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine._coroutines.FindAll(c => ReferenceEquals(c._owner, this))) StopCoroutine(c);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal double _until;
		internal bool _done;
		internal int _frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
