// Stand-in for UnityEngine.UI.Graphic: the colour a UI element is drawn with.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		Color _color = Color.white;

		public virtual Color color { get { return _color; } set { _color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
}
