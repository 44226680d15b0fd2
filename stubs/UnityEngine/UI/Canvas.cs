// Stand-in for UnityEngine.Canvas: records the sorting layer it draws in.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public string sortingLayerName { get; set; } = "Default";
	}
}
