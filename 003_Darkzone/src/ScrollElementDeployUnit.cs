/*
 * Serves as one troop row in a deployment screen: a slider and a text field select how many of a
 * unit to send. The shared slider behaviour comes from BalancedSlider, and this class supplies the
 * unit-specific limits through its capacity overrides. The limits depend on whether the row is for
 * a rally, for stationing in a city or for a plain march. Init fills the row and wires the slider
 * and input listeners, and OnUpdate keeps the labels in sync with the current amount.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine.EventSystems;

public class ScrollElementDeployUnit : BalancedSlider {
    public Text unitName;
    public Text sliderLabel;
    public InputField troopValueInput;
    public Text displayText;
    
    public Image unitIcon;
    public Image unitCheckmark;

    private Unit unit;
    private March march;
    private City city;
    private Rally rally;

    public Unit GetUnit() {
        return unit;
    }

    /// <summary>
    /// The shared two-argument setup runs first, and the rally is assigned only afterwards.
    /// </summary>
    public void Init(Unit unit, March march, Rally rally) {
        Init(unit, march);
        this.rally = rally;
    }

    public void Init(Unit unit, March march) {
        this.unit = unit;
        this.march = march;
        unitName.text = LanguageContext.GetServerLanguageEntry(unit.Name);
        slider.value = 0;
        unitCheckmark.enabled = false;
        UpdateSliderLabel(slider.value);
        slider.onValueChanged.AddListener(delegate (float value) {
            UpdateSliderLabel(value);
        });
        troopValueInput.onEndEdit.AddListener(delegate (string value) {
            UpdatedInputField(value);
        });
        unitIcon.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
    }

    /// <summary>
    /// The input's own text and a separate display label are swapped: the raw value is shown while
    /// editing and the shortened value is shown otherwise.
    /// </summary>
    public void OnSelectInput() {
        displayText.enabled = false;
        troopValueInput.textComponent.enabled = true;
    }

    public void OnDeselectInput() {
        displayText.enabled = true;
        troopValueInput.textComponent.enabled = false;
    }

    /// <summary>
    /// Text that fails to parse becomes 0. The amount is then clamped to 0..virtualMaxValue, so
    /// "-5" gives 0 and a value above the maximum gives the maximum.
    /// </summary>
    private void UpdatedInputField(string value) {
        long amount = 0;
        long.TryParse(value, out amount);
        if (amount > virtualMaxValue) amount = virtualMaxValue;
        if (amount < 0) amount = 0;
        SetAmount(amount);
        UpdateSliderLabel(amount);
        OnSliderModified();
        // Clears the UI selection after editing unless the EventSystem is already in the middle of
        // a selection change.
        if(!EventSystem.current.alreadySelecting)
            EventSystem.current.SetSelectedGameObject(null);
    }

    /// <summary>
    /// The checkmark shows whenever at least one unit is selected. The value parameter is not used,
    /// and the labels are built from GetAmount.
    /// </summary>
    private void UpdateSliderLabel(float value) {
        long amount = GetAmount();
        unitCheckmark.enabled = amount > 0;
        sliderLabel.text = "/" + CostUtils.LargeValueFormat(virtualMaxValue);
        troopValueInput.text = CostUtils.LargeValueFormat(amount);
        displayText.text = TextUtils.DisplayShortenedValue(amount);
    }

	public void SetCity(City targetCity) {
		city = targetCity;
	}

	/// <summary>
	/// In order of priority: for a rally, the limit is the lesser of march capacity and remaining
	/// rally capacity; with a city, it is the lesser of march capacity and free station space;
	/// otherwise it is march capacity. For example, a station capacity of 1000 with 700 units gives
	/// 300 free, so a march capacity of 500 is limited to 300.
	/// </summary>
	public override long GetMaximumCapacity() {
		if (rally != null) {
			long maxLoad = march.GetMarchCapacity();
			long remainingRallyCapacity = rally.GetRemainingRallyCapacity();
			return maxLoad > remainingRallyCapacity ? remainingRallyCapacity : maxLoad;
		}

		if (city == null) {
			return march.GetMarchCapacity();
		}
		else {
			long remainingCapacity = city._station_capacity - city._station_unit_count;
			if (remainingCapacity < march.GetMarchCapacity()) {
				return remainingCapacity;
			}
			return march.GetMarchCapacity();
		}
	}

	/// <summary>
	/// Applies the same rules to this unit's own quantity. For example, 400 units with 300 free
	/// station space gives 300.
	/// </summary>
	public override long GetCurrentCapacity() {
		if (rally != null) {
			long remainingRallyCapacity = rally.GetRemainingRallyCapacity();
			long unitQuantity = unit.Quantity;
			return remainingRallyCapacity < unitQuantity ? remainingRallyCapacity : unitQuantity;
		}

		if (city == null) {
			return unit.Quantity;
		}
		else {
			long remainingCapacity = city._station_capacity - city._station_unit_count;
			if (remainingCapacity < unit.Quantity) {
				return remainingCapacity;
			}
			return unit.Quantity;
		}
	}

    protected override void OnUpdate() {
        UpdateSliderLabel(slider.value);
    }
}
