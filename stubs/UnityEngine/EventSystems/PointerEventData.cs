// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData: what a driver passes for a touch or drag.
namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 delta;
	}
}
