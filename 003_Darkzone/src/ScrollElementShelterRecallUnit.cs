/*
 * Lets the player choose how many troops of one unit to recall, and keeps an input field, a slider
 * and a short display label in step. Init must run first: it stores the unit, fills the icon, the
 * name and the "/quantity" labels, and wires both controls. Moving the slider writes the truncated
 * amount straight into the field. A finished edit is parsed, clamped to 0..quantity, pushed into
 * the slider by SetAmount and read back through GetAmount's rounding. The checkmark shows whenever
 * the chosen amount is above zero.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using UnityEngine.EventSystems;

public class ScrollElementShelterRecallUnit : MonoBehaviour
{
	public Text unitNameLabel;
	public InputField troopValueInput;
	public Text displayText;

	public Text totalTroopValue;
	public SliderCustomisation troopValueSlider;

	public Image troopIcon;

	public Image unitCheckmark;

	private Unit unit;

	public void Init(Unit unit)
	{
		this.unit = unit;
		SetTroopIcon();
		totalTroopValue.text = "/" + TextUtils.DisplayShortenedValue(unit.Quantity);
		unitNameLabel.text = LanguageContext.GetServerLanguageEntry(unit.Name);

		troopValueInput.onEndEdit.AddListener((value) => { this.ValueChangedInputListener(troopValueInput.text); });
		troopValueSlider.onValueChanged.AddListener((value) => { this.ValueChangedSliderListener(troopValueSlider.value); });
		unitCheckmark.enabled = false;
	}

	private void SetTroopIcon()
	{
		var spriteName = EnumUtils.GetTroopSpriteName(unit.Subtype);
		Sprite troopSprite = ResourceManager.GetTroopSpriteResource(spriteName);
		troopIcon.sprite = troopSprite;
	}

	private void ValueChangedSliderListener(float value)
	{
		// The cast truncates toward zero, so 0.5 of 7 troops gives 3.
		var amount = (long) (unit.Quantity*value);
		troopValueInput.text = amount.ToString();
		unitCheckmark.enabled = amount > 0;
		displayText.text = TextUtils.DisplayShortenedValue(amount);
	}

	private void ValueChangedInputListener(string value)
	{
		long amount = 0;
		long.TryParse(value, out amount);

		if (amount > unit.Quantity)
		{
			amount = unit.Quantity;
		}

		if (amount < 0)
		{
			amount = 0;
		}

		// The clamped typed amount moves the slider first, and UpdateSliderLabel then reads the
		// slider back. With more than 100 troops the field therefore ends on a multiple of 10; for
		// example, 347 of 1000 becomes 350.
		SetAmount(amount, unit.Quantity);
		UpdateSliderLabel(amount);

		if (!EventSystem.current.alreadySelecting)
		{
			EventSystem.current.SetSelectedGameObject(null);
		}

		// This label gets the clamped typed amount, not the rounded value UpdateSliderLabel just
		// wrote.
		displayText.text = TextUtils.DisplayShortenedValue(amount);
	}

	public void SetAmount(long amount, long maxValue)
	{
		// A zero amount takes the first branch and any positive amount takes the second, so a zero
		// maxValue never reaches the division.
		if (amount == 0)
		{
			troopValueSlider.value = 0.0f;
		}
		else if (amount >= maxValue)
		{
			troopValueSlider.value = 1.0f;
		}
		else
		{
			float sliderValue = Mathf.Clamp((float) amount/maxValue, 0.0f, 1.0f);

			if (Mathf.Approximately(sliderValue, 0.0f))
			{
				sliderValue = 0.0f;
			}
			else if (Mathf.Approximately(sliderValue, 1.0f))
			{
				sliderValue = 1.0f;
			}

			troopValueSlider.value = sliderValue;
		}
	}

	private void UpdateSliderLabel(float value)
	{
		long newValue = GetAmount(troopValueSlider);

		unitCheckmark.enabled = newValue > 0;

		troopValueInput.text = CostUtils.LargeValueFormat(newValue);
		displayText.text = TextUtils.DisplayShortenedValue(newValue);

	}

	public long GetAmount(Slider slider)
	{
		return GetAmount(slider, slider.value);
	}

	public long GetAmount(Slider slider, float sliderValue)
	{
		if (!slider.interactable)
		{
			return 0;
		}

		if(unit.Quantity <= 0 || sliderValue <= 0)
		{
			return 0;
		}

		if (Mathf.Approximately(sliderValue, 1.0f) || sliderValue > 1.0f)
		{
			return unit.Quantity;
		}

		long amount = (long)(sliderValue * unit.Quantity);
		if (unit.Quantity > 100)
		{
			long remainder = amount%10;
			if (remainder >= 5) // round up to nearest 10
			{
				amount += 10;
			}
			amount -= remainder;
		}

		// Rounding up can pass the quantity: 1007 of 1009 rounds to 1010 and is capped back to
		// 1009.
		return Math.Min(amount, unit.Quantity);
	}

	public long GetInputFieldValue()
	{
		long value;

		// Unlike the edit listener, this only floors negatives at 0 and does not cap the value at
		// the unit's quantity.
		if (Int64.TryParse(troopValueInput.text, out value))
		{
			if (value < 0)
				return 0;
			
			return value;
		}
		else
		{
			return 0;
		}
	}

	public Unit GetUnit()
	{
		return unit;
	}

	public void OnSelectInput()
	{
		displayText.enabled = false;
		troopValueInput.textComponent.enabled = true;
	}

	public void OnDeselectInput()
	{
		displayText.enabled = true;
		troopValueInput.textComponent.enabled = false;
	}
}
