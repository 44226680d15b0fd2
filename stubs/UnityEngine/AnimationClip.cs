// Stand-in for UnityEngine.AnimationClip and AnimationEvent: a blank clip with a length and the events added to it.
// As in Unity, events returns copies: changing them does not change the clip.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> _events = new List<AnimationEvent>();

		public float length { get; set; }
		public AnimationEvent[] events
		{
			get
			{
				AnimationEvent[] copy = new AnimationEvent[_events.Count];
				for (int i = 0; i < copy.Length; i++) copy[i] = _events[i].Copy();
				return copy;
			}
			set
			{
				_events.Clear();
				foreach (AnimationEvent evt in value) _events.Add(evt.Copy());
			}
		}
		public void AddEvent(AnimationEvent evt) { _events.Add(evt.Copy()); }
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";

		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
	}
}
