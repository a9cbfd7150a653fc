/*
 * Lets the player pick how many units of one type to discard from the home city, using a slider,
 * then runs a discard task and removes the units locally when it succeeds. Init fills the labels,
 * including the city's total across the defense list against the highest-level wall's capacity,
 * and sets the slider to a fraction from 0 to 1. Each slider change converts that fraction to a
 * unit count through GetAmount. It stores both the count and a matching Unit, which
 * OnDiscardButtonClick later uses.
 */
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public class DiscardTrapsPanel : WindowPanel
{
	[Translate("Discard", ManualUpdate = false)]
	public const string discardText = "discard_text";
	
	[Translate("Total Defenses:", ManualUpdate = false)]
	public const string totalDefensesText = "total_defenses_text";
	
	public Text totalTrapCount;
	public Text trapTypeName;
	public Text currentTrapCount;
	public Slider discardSlider;
	public Image selectedTrapImage;
	public Button cancelButton;
	public Button disardButton;
	
	private const long sliderPrecision = 10; // Rounds slider to the nearest x when mod applied.
	private const long sliderRoundUpThreshold = 5; // Slider rounds up when the remainder is at least this.
	private const long sliderRoundingThreshold = 100; // Rounds sliders greater than this.
	
	/// <summary>
	/// Set only by OnSliderValueChange. It is sent to the discard task and mirrored by discardUnits
	/// for the local removal.
	/// </summary>
	private long discardValue;
	private static int SLIDER_ZERO_DEFAULT = 0;
	private long maxUnitCount;
	private Unit unit;
	private Unit discardUnits;

	/// Init
	
	public void OnEnable()
	{
		// The listener is added on every enable. OnDisable removes all listeners on the slider,
		// which also drops any other listeners attached to it.
		discardSlider.onValueChanged.AddListener((float value) => { OnSliderValueChange(value); });
	}
	
	public void OnDisable()
	{
		discardSlider.onValueChanged.RemoveAllListeners();
	}
	
	public void Init(Unit unit)
	{
		this.unit = unit;
		
		var player = Player.GetCurrentPlayer();
		City city = player.GetHome();
		
		Structure wall = city.GetHighestLevelStructureByBuildingType(StructureType.Wall);
		StructureLevel levelData = (StructureLevel) wall.GetLevelAt(wall.Level);
		int maxAmountToProduce = levelData.StaticUnitCapacity;
		
		long amountCounter = 0;
		for(int i = 0; i < FacilityOverviewArmyPanel.fullDefenseList.Count; i++)
		{
			amountCounter += city.GetUnitCountByUnit(FacilityOverviewArmyPanel.fullDefenseList[i]);
		}
		
		totalTrapCount.text = TextUtils.DisplayShortenedValue(amountCounter) + " / " + TextUtils.DisplayShortenedValue(maxAmountToProduce);
		
		trapTypeName.text = "<color=#FFAC4B>" + LanguageContext.GetScriptLanguageEntry(discardText) + "</color> " + LanguageContext.GetServerLanguageEntry(unit.Name) + "?";
		maxUnitCount = city.GetUnitCountByUnit(unit.Subtype);
		currentTrapCount.text = TextUtils.DisplayShortenedValue(SLIDER_ZERO_DEFAULT) + " / " + TextUtils.DisplayShortenedValue(maxUnitCount);
		
		// With no units of this type the slider is locked, so GetAmount returns 0 for any value.
		if(maxUnitCount == 0)
		{
			discardSlider.value = 0;
			discardSlider.interactable = false;
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, disardButton);
		}
		else
		{
			discardSlider.interactable = true;
			ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, disardButton);
		}
		
		// The slider works as a fraction of maxUnitCount, not as a unit count.
		discardSlider.maxValue = 1; //Percent
		discardSlider.value = SLIDER_ZERO_DEFAULT;
		
		selectedTrapImage.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
	}
	
	private void OnSliderValueChange(float value)
	{
		discardValue = GetAmount(value);
		discardUnits = Unit.Create(unit.Subtype, Player.GetCurrentPlayer().UniqueId, discardValue);

		currentTrapCount.text = TextUtils.DisplayShortenedValue(discardValue) + " / " + TextUtils.DisplayShortenedValue(maxUnitCount);
	}

	/// Getters

	/// Get the amount of the resource from the slider value
	/// Value is a normalized slider value (0.0 - 1.0)
	public long GetAmount(float sliderValue)
	{
		if (discardSlider.interactable == false)
			return 0;
		
		// not available amount
		if (maxUnitCount <= 0 || sliderValue <= 0)
		{
			return 0;
		}
		
		// adding a little rounding for comparison
		if (Mathf.Approximately(sliderValue, 1) || sliderValue > 1)
		{
			return maxUnitCount;
		}
		
		// Truncates toward zero; for example, a maximum of 250 at slider 0.3 gives 75.
		long result = (long)(sliderValue * maxUnitCount);
		
		// handle large slider values
		if (maxUnitCount > sliderRoundingThreshold)
		{
			//round up remainder
			long remainder = result % sliderPrecision;

			if (remainder >= sliderRoundUpThreshold)
			{
				result += sliderPrecision;
			}

			//round down
			result -= remainder;
		}
		
		// Rounding up can overshoot. For example, a maximum of 108 at slider 0.98 gives 105, which
		// rounds to 110 and is clamped here to 108.
		long finalResult = Math.Min(result, maxUnitCount);
		return finalResult;
	}

	/// Button Click Methods
	
	public void OnDiscardButtonClick()
	{
		// Local city state changes only if the task reports success; otherwise the panel stays
		// open unchanged.
		DiscardUnitTask dut = new DiscardUnitTask(unit.Subtype, discardValue);
		if (dut.Execute())
		{
			City city = Player.GetCurrentHome();
			city.RemoveUnits(discardUnits);
			UIController uic = UIController.GetUIController();
			uic.mainHudPanel.productionPanel.troopBuildingPanel.UpdateHousedUnitsLabel();
			ActivityManager.Back();
			uic.mainHudPanel.productionPanel.FlagForRebuild();
		}
	}
	
	public void OnCloseButtonClick()
	{
		ActivityManager.Back();
	}
	
	/// Panel override for input
	
	public override bool BlockInput()
	{
		return true;
	}
}
