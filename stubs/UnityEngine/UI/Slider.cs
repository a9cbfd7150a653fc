// Part of the stand-in for the Unity engine: sliders and scrollbars keep their value; a changed value raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_MinValue;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] protected float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		// A new range clamps the value into it, as Unity does.
		public float minValue { get { return m_MinValue; } set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }

		public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }

		public virtual float value { get { return m_Value; } set { Set(value); } }

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		protected virtual void Set(float input)
		{
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == newValue)
				return;
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] private float m_Value;
		[SerializeField] private int m_NumberOfSteps;
		[SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

		// The value is kept in 0..1; with steps, it reads as the nearest step.
		public float value
		{
			get
			{
				float val = m_Value;
				if (m_NumberOfSteps > 1)
					val = Mathf.Round(val * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				return val;
			}
			set { Set(value); }
		}

		public int numberOfSteps { get { return m_NumberOfSteps; } set { if (m_NumberOfSteps != value) { m_NumberOfSteps = value; Set(m_Value); } } }

		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		private void Set(float input)
		{
			float currentValue = value;
			m_Value = Mathf.Clamp01(input);
			if (currentValue != value)
				m_OnValueChanged.Invoke(value);
		}
	}
}
