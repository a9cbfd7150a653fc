/*
 * Fills the factory info panel on top of the shared header. It shows this factory's vehicle
 * construction capacity, the summed capacity of every factory in the home city and the vehicle
 * defense bonus. It then hides the production queue, timer, slider, speed-up button,
 * stored-vehicle count and dial, leaving a fixed idle status.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class BuildingInfoFactory : BuildingInfoBaseClass {

	[Translate("{0} Vehicles")]
	public const string trainingCapacityTag = "building_info_factory_construction_capacity";

	[Translate("{0} units")]
	public const string totalTrainingCapacityTag = "building_info_factory_total_construction_capacity";

	[Translate("Idle")]
	public const string statusIdleTag = "building_info_factory_status_idle";

	public Text factoryConstructionCapacity;
	public Text facilityFactoryConstructionCapacity;
	public Text factoryDefenceBonus;

	public Text factoryStatusText;
	public Text factoryProductionQueueText;
	public Slider factorySlider;
	public Text factoryConstructionTimeRemaining;
	public Text remainingText;
	public Button speedUpButton;

	public GameObject progressDialObject;

	public Text vehiclesStoredCount;
	public Text vehiclesStoredLabel;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);

		Player player = Player.GetCurrentPlayer ();

		// The current level is cast to StructureLevel to read ProductionUnitCapacity, so a factory
		// level is expected to be that type.
		StructureLevel level = (StructureLevel)structure.GetCurrentLevel ();
		int unitCapacity = level.ProductionUnitCapacity;
		string infString = CostUtils.LargeValueFormat(unitCapacity);
		factoryConstructionCapacity.text = string.Format (LanguageContext.GetScriptLanguageEntry(trainingCapacityTag), infString);

		List<Structure> factoryList = null;
		// Only home-city factories are summed. For example, capacities of 40 and 60 give 100, and
		// an empty list gives 0.
		factoryList = player.GetHome ().GetStructureListByBuildingType (StructureType.Factory);
		int funitCapacity = 0;

		for (int i = 0; i < factoryList.Count; i++) {
			StructureLevel bLevel = (StructureLevel)factoryList [i].GetCurrentLevel ();
			funitCapacity += bLevel.ProductionUnitCapacity;
		}
		string fInfString = CostUtils.LargeValueFormat (funitCapacity);
		// Unlike the barracks panel, the total is formatted through a localized "{0} units"
		// template.
		facilityFactoryConstructionCapacity.text = string.Format(LanguageContext.GetScriptLanguageEntry(totalTrainingCapacityTag), fInfString);

		Stat defStat = structure.GetStat ("vehicle_defense_modifier");
		// A missing defense stat is treated as a 0 modifier and then displayed with a sign.
		double modifier = defStat != null ? defStat.Modifier : 0;
		string modifierString = CostUtils.DisplayModifierAsSignedPercentage (modifier);
		factoryDefenceBonus.text = modifierString;

		// Status is always idle. No production job is read in this method.
		factoryStatusText.text = LanguageContext.GetScriptLanguageEntry (statusIdleTag);
		factoryProductionQueueText.gameObject.SetActive(false);
		factoryConstructionTimeRemaining.gameObject.SetActive (false);
		factorySlider.gameObject.SetActive (false);
		remainingText.gameObject.SetActive (false);
		// Nulling onClick removes the whole click event, so no handler from an earlier populate
		// stays attached.
		speedUpButton.onClick = null;
		speedUpButton.gameObject.SetActive (false);

		// The stored-vehicle texts are hidden by disabling their Text components, not their
		// objects.
		vehiclesStoredCount.enabled = false;
		vehiclesStoredLabel.enabled = false;
		progressDialObject.SetActive(false);
	}
}
