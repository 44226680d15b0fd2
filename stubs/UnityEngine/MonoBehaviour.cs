// Stand-in for UnityEngine.MonoBehaviour: coroutines started by IEnumerator or by method name, stopped by name, IEnumerator or Coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _started;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			_coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = Engine.Arguments(m, hasValue ? new object[] { value } : new object[0]);
			object result = Engine.Invoke(this, m, args);
			IEnumerator e = result as IEnumerator;
			return e != null ? StartCoroutine(e, methodName) : null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _coroutines.ToArray()) if (c._methodName == methodName) c.Stop();
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in _coroutines.ToArray()) if (c._root == routine) c.Stop();
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in _coroutines.ToArray()) c.Stop(); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	/// <summary>
	/// Derives from YieldInstruction here, unlike Unity, where WaitForSecondsRealtime is a
	/// CustomYieldInstruction; Coroutine.Ready gives it its own check against realtimeSinceStartup.
	/// </summary>
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal float _seconds;
		public WaitForSecondsRealtime(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// A plain abstract class here, unlike Unity, where CustomYieldInstruction implements
	/// IEnumerator; Coroutine.Ready only polls keepWaiting and never steps it as an enumerator.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	/// The running state of one coroutine: its enumerator stack and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _root;
		internal readonly string _methodName;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _done;
		object _wait;
		int _waitFrame, _waitPass;
		float _until;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			_owner = owner;
			_root = root;
			_methodName = methodName;
			_stack.Push(root);
		}

		internal void Stop()
		{
			_done = true;
			_owner._coroutines.Remove(this);
		}

		/// Whether it may go on in this phase of the frame.
		internal bool Ready(bool endOfFrame)
		{
			if (_done) return false;
			if (_wait is WaitForEndOfFrame) return endOfFrame && _waitPass < Engine.EndOfFramePass;
			if (endOfFrame) return false;
			if (_waitFrame >= Time.frameCount) return false;
			if (_wait is WaitForSeconds) return Time.time >= _until;
			if (_wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= _until;
			if (_wait is Coroutine) return ((Coroutine)_wait)._done;
			if (_wait is AsyncOperation) return ((AsyncOperation)_wait).isDone;
			if (_wait is CustomYieldInstruction) return !((CustomYieldInstruction)_wait).keepWaiting;
			return true;
		}

		internal void Step()
		{
			while (!_done)
			{
				if (_stack.Count == 0) { Stop(); return; }
				IEnumerator top = _stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); Stop(); return; }
				if (!moved) { _stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { _stack.Push((IEnumerator)cur); continue; }
				if (cur is Coroutine && ((Coroutine)cur)._done) continue;
				_wait = cur;
				_waitFrame = Time.frameCount;
				_waitPass = Engine.EndOfFramePass;
				if (cur is WaitForSeconds) _until = Time.time + ((WaitForSeconds)cur)._seconds;
				if (cur is WaitForSecondsRealtime) _until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)cur)._seconds;
				return;
			}
		}
	}
}
