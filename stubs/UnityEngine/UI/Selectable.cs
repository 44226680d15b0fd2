// Stand-in for UnityEngine.UI.Selectable: whether the control takes input, and the Image it tints (its own Image unless one is set).
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		Image _image;

		public bool interactable { get; set; } = true;
		public Image image { get { return _image != null ? _image : GetComponent<Image>(); } set { _image = value; } }
	}
}
