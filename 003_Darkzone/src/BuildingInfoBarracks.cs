/*
 * Fills the barracks info panel on top of the shared header. It shows this barracks' training
 * capacity, the summed capacity of every barracks in the player's home city and the infantry
 * defense bonus. It then puts the production widgets into a fixed idle state, with the queue,
 * timer, slider, speed-up button, dial and housed-troop count all hidden.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class BuildingInfoBarracks : BuildingInfoBaseClass {

	[Translate("{0} Infantry")]
	public const string trainingCapacityTag = "building_info_barracks_training_capacity";

	[Translate("Idle")]
	public const string statusIdleTag = "building_info_barracks_status_idle";

	public Text troopTrainingCapacity;
	public Text facilityTroopTrainingCapacity;
	public Text infantryDefenceBonus;

	public Text barracksStatusText;
	public Text barracksProductionQueueText;
	public Slider barracksSlider;
	public Text remainingText;
	public Text troopTrainingTimeRemaining;
	public Button speedUpButton;

	public GameObject progressDialObject;

	public Text troopsHousedCount;
	public Text troopsHousedLabel;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);

		Player player = Player.GetCurrentPlayer ();

		// The current level is cast to StructureLevel to reach ProductionUnitCapacity. This cast
		// expects a barracks level to be that type.
		StructureLevel level = (StructureLevel)structure.GetCurrentLevel ();
		int unitCapacity = level.ProductionUnitCapacity;
		string infString = CostUtils.LargeValueFormat(unitCapacity);
		troopTrainingCapacity.text = string.Format (LanguageContext.GetScriptLanguageEntry(trainingCapacityTag), infString);

		List<Structure> barracksList = null;
		// The total covers only the home city. For example, two barracks with capacities 100 and
		// 150 give 250. An empty list leaves the total at 0.
		barracksList = player.GetHome ().GetStructureListByBuildingType (StructureType.Barracks);
		int bunitCapacity = 0;

		for (int i = 0; i < barracksList.Count; i++) {
			StructureLevel bLevel = (StructureLevel)barracksList [i].GetCurrentLevel ();
			bunitCapacity += bLevel.ProductionUnitCapacity;
		}
		// The " units" suffix is appended directly here, not through a translate tag as the other
		// strings in this panel are.
		string bInfString = CostUtils.LargeValueFormat(bunitCapacity) + " units";
		facilityTroopTrainingCapacity.text = bInfString;

		Stat defStat = structure.GetStat ("light_infantry_defense_modifier");
		// The defense bonus falls back to 0 when the stat is absent. It is then shown with an
		// explicit sign.
		double modifier = defStat != null ? defStat.Modifier : 0;
		string modifierString = CostUtils.DisplayModifierAsSignedPercentage (modifier);
		infantryDefenceBonus.text = modifierString;

		// The status is always set to idle here. Nothing in this method reads an active training
		// job.
		barracksStatusText.text = LanguageContext.GetScriptLanguageEntry (statusIdleTag);
		barracksProductionQueueText.gameObject.SetActive (false);
		troopTrainingTimeRemaining.gameObject.SetActive (false);
		barracksSlider.gameObject.SetActive (false);
		remainingText.gameObject.SetActive (false);
		speedUpButton.gameObject.SetActive (false);
		// Setting onClick to null removes the whole click event. A handler added by an earlier
		// populate cannot fire after that.
		speedUpButton.onClick = null;
		progressDialObject.SetActive(false);

		// The housed-troop texts are hidden by disabling the Text components, not by deactivating
		// their objects.
		troopsHousedCount.enabled = false;
		troopsHousedLabel.enabled = false;
	}
}
