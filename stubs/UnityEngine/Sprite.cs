// Stand-in for UnityEngine.Sprite: blank art; its rect and bounds are what the scene gives it (empty when blank).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; set; }
		public Rect textureRect { get; set; }
		public Bounds bounds { get; set; }
		public Texture2D texture { get; set; } = new Texture2D();
	}
}
