/*
 * Fills the headquarters info panel with deployment capacity and slot count from the structure's
 * stats. It then shows the commander status as idle with its slider, timer and speed-up button
 * hidden.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class BuildingInfoHeadquarters : BuildingInfoBaseClass {

	[Translate("{0} Troops")]
	public const string deploymentCapacityTag = "building_info_headquarters_deployment_capacity";

	[Translate("{0} Slots")]
	public const string deploymentSlotsTag = "building_info_headquarters_deployment_slots";

	[Translate("Idle")]
	public const string statusIdleTag = "building_info_headquarters_commander_status_idle";

	public Text deploymentCapacityValue;
	public Text deploymentSlotsValue;
	public Text commanderStatusText;
	public Slider commanderStatusSlider;
	public Text timeRemaining;
	public Text remaining;
	public Button speedUpButton;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);

		Stat hqStat = structure.GetStat ("march_unit_capacity");
		// Value is read without a null check, so the structure must have both march stats. Any
		// fractional part is dropped by the int cast.
		int hqCapacity = (int)hqStat.Value;
		deploymentCapacityValue.text = string.Format (LanguageContext.GetScriptLanguageEntry(deploymentCapacityTag), CostUtils.LargeValueFormat(hqCapacity));

		hqStat = structure.GetStat ("march_maximum");
		int hqSlots = (int)hqStat.Value;
		deploymentSlotsValue.text = string.Format (LanguageContext.GetScriptLanguageEntry(deploymentSlotsTag), hqSlots);
		// Commander status is always set to idle here.
		commanderStatusText.text = LanguageContext.GetScriptLanguageEntry (statusIdleTag);
		commanderStatusSlider.gameObject.SetActive (false);
		timeRemaining.gameObject.SetActive (false);
		remaining.gameObject.SetActive (false);
		// The speed-up button is hidden but its click event is left as is, unlike in the other
		// panels.
		speedUpButton.gameObject.SetActive (false);

	}
}
