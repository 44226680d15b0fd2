// Stand-in for UnityEngine.UI.Image: records its sprite and fill amount (kept within 0..1, as Unity does).
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		float _fillAmount = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }

		/// Sizes the element to its sprite's pixel size.
		public void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
		}
	}
}
