// Stand-in for UnityEngine.Animation (the legacy player): records the clip last played ("" for the default clip).
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public string CurrentClip { get; private set; } = "";

		public bool Play() { return Play(""); }
		public bool Play(string animation)
		{
			CurrentClip = animation;
			isPlaying = true;
			return true;
		}
	}
}
