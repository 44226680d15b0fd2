// Stand-in for UnityEngine.Camera: records its orthographic size.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
	}
}
