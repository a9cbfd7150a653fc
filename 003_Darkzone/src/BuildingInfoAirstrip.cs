/*
 * Fills the airstrip's info panel. It calls the base class first to fill the shared header, then
 * reads two stats from the structure: troop capacity and deployment slots. Each value is written
 * into its own localized template.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class BuildingInfoAirstrip : BuildingInfoBaseClass {

	[Translate("{0} Troops")]
	public const string deploymentCapacityTag = "building_info_airstrip_deployment_capacity";

	[Translate("{0} Slots")]
	public const string deploymentSlotsTag = "building_info_airstrip_deployment_slots";

	public Text deploymentCapacityValue;
	public Text deploymentSlotsValue;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);

		Stat janStat = structure.GetStat("march_unit_capacity");
		// A missing stat shows as 0 instead of failing. The int cast drops any fractional part of
		// the stat value.
		int janCapacity = janStat != null ? (int)janStat.Value : 0;
		string deploymentCapacityString = string.Format(LanguageContext.GetScriptLanguageEntry(deploymentCapacityTag), CostUtils.LargeValueFormat(janCapacity));
		deploymentCapacityValue.text = deploymentCapacityString;

		janStat = structure.GetStat("march_maximum");
		int janSlots = janStat != null ? (int)janStat.Value : 0;
		// Slots go into the template as a plain int, without the large-value formatting used for
		// capacity.
		string deploymentSlotsString = string.Format(LanguageContext.GetScriptLanguageEntry(deploymentSlotsTag), janSlots);
		deploymentSlotsValue.text = deploymentSlotsString;

	}
}
