using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's slider: a UI Slider whose value can also be set without raising onValueChanged, for
/// code that moves the slider to match a value it has just worked out.
/// </summary>
public class SliderCustomisation : Slider
{
	public void SetWithNoCallback(float input)
	{
		m_Value = Mathf.Clamp(input, minValue, maxValue);
	}
}
