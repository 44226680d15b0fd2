// Stand-in for UnityEngine.RuntimeAnimatorController: an art asset; its clips are what the scene gives it (none when blank).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}
}
