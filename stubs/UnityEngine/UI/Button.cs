// Stand-in for UnityEngine.UI.Button: onClick holds the listeners a click (a driver's onClick.Invoke()) calls.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
