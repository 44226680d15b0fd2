// Stand-in for UnityEngine.CanvasGroup: records the alpha its UI is drawn with (kept within 0..1, as Unity does).
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		float _alpha = 1f;

		public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
	}
}
