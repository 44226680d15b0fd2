// Stand-ins for UnityEngine.AudioSource and AudioClip: records the clip, volume and what was played. No sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		/// Every clip started by PlayOneShot, in order.
		public readonly List<AudioClip> OneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
	}
}
