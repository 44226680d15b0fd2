// Stand-in for UnityEngine.Animator and AnimatorStateInfo: records the state Play set, the triggers and bools, and speed.
// It runs no clips and fires no animation events: a driver calls the event methods by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		float _normalizedTime;

		/// Every trigger set, in order.
		public readonly List<string> TriggerHistory = new List<string>();
		/// The state the last Play or PlayInFixedTime went to ("" before any).
		public string CurrentState { get; private set; } = "";

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public static int StringToHash(string name) { return name.GetHashCode(); }

		public void SetTrigger(string name) { TriggerHistory.Add(name); }
		public void ResetTrigger(string name) { }

		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; _normalizedTime = normalizedTime; }
		public void PlayInFixedTime(string stateName, int layer, float fixedTime)
		{
			float length = ClipLength(stateName);
			Play(stateName, layer, length > 0 ? fixedTime / length : 0f);
		}

		/// Back to the default state with parameters cleared, as after the animator is first bound.
		public void Rebind()
		{
			CurrentState = "";
			_normalizedTime = 0f;
			_bools.Clear();
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(CurrentState, ClipLength(CurrentState), _normalizedTime);
		}

		/// The length of the controller's clip named as the state, or 0.
		float ClipLength(string stateName)
		{
			if (runtimeAnimatorController == null) return 0f;
			foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
				if (clip != null && clip.name == stateName) return clip.length;
			return 0f;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string _name;

		public AnimatorStateInfo(string name, float length, float normalizedTime)
		{
			_name = name;
			this.length = length;
			this.normalizedTime = normalizedTime;
		}

		public float length { get; }
		public float normalizedTime { get; }
		public bool IsName(string name) { return name == _name; }
	}
}
