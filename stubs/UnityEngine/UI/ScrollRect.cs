// Stand-in for UnityEngine.UI.ScrollRect: a drag moves normalizedPosition by the drag's delta over the view's size;
// onValueChanged fires when the position changes.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		Vector2 _normalizedPosition;
		bool _dragging;

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public Vector2 normalizedPosition
		{
			get { return _normalizedPosition; }
			set
			{
				if (value == _normalizedPosition) return;
				_normalizedPosition = value;
				onValueChanged.Invoke(value);
			}
		}

		public void OnBeginDrag(PointerEventData eventData) { _dragging = true; }
		public void OnDrag(PointerEventData eventData)
		{
			if (!_dragging) return;
			Vector2 size = ((RectTransform)transform).sizeDelta;
			normalizedPosition = normalizedPosition - new Vector2(eventData.delta.x / size.x, eventData.delta.y / size.y);
		}
		public void OnEndDrag(PointerEventData eventData) { _dragging = false; }
	}
}
