// Stand-in for UnityEngine.Events: UnityAction and UnityEvent (listeners added in code, called in order by Invoke).
// A copy (Instantiate clones ICloneable values) gets its own listener list.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent : ICloneable
	{
		List<UnityAction> _calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { _calls.Add(call); }
		public void Invoke() { foreach (UnityAction call in _calls.ToArray()) call(); }

		public object Clone()
		{
			UnityEvent copy = (UnityEvent)MemberwiseClone();
			copy._calls = new List<UnityAction>(_calls);
			return copy;
		}
	}

	public abstract class UnityEvent<T0> : ICloneable
	{
		List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in _calls.ToArray()) call(arg0); }

		public object Clone()
		{
			UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
			copy._calls = new List<UnityAction<T0>>(_calls);
			return copy;
		}
	}
}
