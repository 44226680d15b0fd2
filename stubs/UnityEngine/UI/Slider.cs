// Stand-in for UnityEngine.UI.Slider: value in 0..1; onValueChanged fires when the value changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float _value;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float value
		{
			get { return _value; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (v == _value) return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
