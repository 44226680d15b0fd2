// Stand-in for UnityEngine.ParticleSystem: records playing (children too, as Unity's default), emitted particles and settings.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// Particles emitted by Emit (the stand-in's particles never die).
		public int particleCount { get; private set; }
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;

		public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true; }
		public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = false; }
		public void Emit(int count) { particleCount += count; }
	}
}
