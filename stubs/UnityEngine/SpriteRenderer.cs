// Stand-in for UnityEngine.SpriteRenderer: records its sprite.
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
