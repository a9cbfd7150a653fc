/*
 * One troop row of the medical bay: an input field and a slider kept in step, both expressing how
 * many of the unit's Quantity are chosen. Every change on either control asks the main HUD's
 * medical bay panel to refresh its queuing elements. That panel can read the chosen count through
 * GetInputFieldValue and the unit through GetUnit.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;

public class MedicalBayTroopComponent : MonoBehaviour {
	public Text unitNameLabel;
	public InputField troopValueInput;
	public Text totalTroopValue;
	public SliderCustomisation troopValueSlider;
	public Image troopIcon;

	private Unit unit;

	// Use this for initialization
	public void Init (Unit unit) {
        this.unit = unit;

        SetTroopIcon();

		totalTroopValue.text = "/" + TextUtils.DisplayShortenedValue(unit.Quantity);
		unitNameLabel.text = LanguageContext.GetServerLanguageEntry(unit.Name);

        // onEndEdit fires only when editing finishes, so the slider follows typed text after the
        // field loses focus, not on every keystroke.
        troopValueInput.onEndEdit.AddListener(delegate {
            ValueChangedInputListener(troopValueInput.text);
        });

        troopValueSlider.onValueChanged.AddListener(delegate {
            ValueChangedSliderListener(troopValueSlider.value);
        });
	}

    private void SetTroopIcon()
    {
        string resource = EnumUtils.GetTroopSpriteName(unit.Subtype);
        Sprite sprite = ResourceManager.GetTroopSpriteResource(resource);
        troopIcon.sprite = sprite;
    }

    // Slider has changed -> update input field and "Units queued"
    private void ValueChangedSliderListener(float value) {
		// The slider value is a fraction of the quantity, truncated to a whole count: 0.5 of 250
		// gives 125.
		long inputValue = (long)(unit.Quantity * value);
		troopValueInput.text = inputValue.ToString();
		UpdateUnitsQueued ();
	}

	// Input field has changed -> update slider and "Units queued"
	private void ValueChangedInputListener(string value) {
		long inputValue;
		if (long.TryParse(value, out inputValue)) {
			// This is the reverse mapping: 125 of 250 gives 0.5. Text that does not parse as a
			// long leaves the slider where it is but still refreshes the queue.
			float calculatedSliderValue = inputValue / (float)unit.Quantity;
			troopValueSlider.SetWithNoCallback (calculatedSliderValue);
		}
		UpdateUnitsQueued ();
	}

	// Return value from InputField
	public long GetInputFieldValue() {
        // Non-numeric text and negative numbers both count as 0.
        if (long.TryParse(troopValueInput.text, out long inputValue)) {
			if (inputValue < 0)
				return 0;
			return inputValue;
		}
		return 0;
	}

    // Return unit
    public Unit GetUnit() {
        return unit;
    }

	private void UpdateUnitsQueued() {
        UIController uiController = UIController.GetUIController();
        uiController.mainHudPanel.medicalBayPanel.UpdateQueuingElements();
	}
}
