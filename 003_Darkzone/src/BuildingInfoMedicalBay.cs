/*
 * Fills the medical bay info panel. It shows this bay's capacity for the current player, an
 * injured count fixed at 0 and the capacity summed over every medical bay in the home city. The
 * healing widgets are set to an idle state and hidden.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class BuildingInfoMedicalBay : BuildingInfoBaseClass {

	[Translate("{0} units")]
	public const string unitsTag = "building_info_medical_bay_units";

	[Translate("Idle")]
	public const string statusIdleTag = "building_info_medical_bay_status_idle";

	public Text currentMedicalCapacity;
	public Text currentInjuredTroops;
	public Text totalMedicalCapacity;

	public Text currentHealingStatus;
	public Text healingUnitCount;
	public Text healingTimeRemaining;
	public Slider healingSlider;
	public Button speedUpButton;

	public GameObject progressDialObject;

	public Text healingCount;
	public Text casualtiesLabel;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);
		Player player = Player.GetCurrentPlayer ();

		// One localized "{0} units" template is fetched once and reused for all three counts.
		string unitsString = LanguageContext.GetScriptLanguageEntry (unitsTag);
		// Capacity is computed per player, so the same structure can show different values for
		// different players.
		int capacity = structure.GetUnitCapacity(player);
		currentMedicalCapacity.text = string.Format(unitsString, CostUtils.LargeValueFormat(capacity));
		// The injured count is always formatted as 0 here.
		currentInjuredTroops.text = string.Format(unitsString, 0);

		List<Structure> barracksList = null;
		// The list named barracksList holds medical bays. Their player-specific capacities are
		// summed, so an empty list shows 0.
		barracksList = player.GetHome ().GetStructureListByBuildingType (StructureType.MedicalBay);
		int bunitCapacity = 0;

		for (int i = 0; i < barracksList.Count; i++) {
			bunitCapacity += barracksList [i].GetUnitCapacity(player);
		}
		totalMedicalCapacity.text = string.Format(unitsString, CostUtils.LargeValueFormat(bunitCapacity));

		// Status is always idle, and the healing count and slider are hidden.
		currentHealingStatus.text = LanguageContext.GetScriptLanguageEntry (statusIdleTag);
		healingUnitCount.gameObject.SetActive (false);
		healingTimeRemaining.gameObject.SetActive (false);
		healingSlider.gameObject.SetActive (false);
		speedUpButton.onClick = null;
		speedUpButton.gameObject.SetActive (false);
		progressDialObject.SetActive (false);

		// The casualty texts are hidden by disabling the Text components.
		healingCount.enabled = false;
		casualtiesLabel.enabled = false;
	}
}
