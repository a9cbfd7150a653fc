/*
 * Fills the engineering info panel. It shows the structure's outpost efficiency bonus, then loops
 * over all of the player's cities to total hourly generation from harvest outposts and to count
 * harvest and strategic outposts. The in-progress build texts, dial and pips are hidden, and only
 * the "built / maximum" outpost count is left visible.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class BuildingInfoEngineering : BuildingInfoBaseClass {
	/// <summary>
	/// This is the denominator of the "{0}/{1} Outposts Built" text.
	/// </summary>
	private static int MAX_OUTPOSTS = 3;

	[Translate("{0}/{1} Outposts Built")]
	public const string outpostsBuiltTag = "building_info_engineering_outposts_build";

	public Text outpostEfficiencyValue;
    public Text outpostDefenseValue;
    public Text neutroiumGenerationValue;
    public Text engineeringCurrentBuilding;
    public Text engineerTimeRemaining;
    public Text currentOutpostValue;

    public Image[] pips;
    public Image progressDial;
    public GameObject progressDialObject;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);

		Stat robotBoostStat = structure.GetStat ("currency7_generate_modifier");
		double robotBoost = robotBoostStat != null ? robotBoostStat.Modifier : 0;
		outpostEfficiencyValue.text = CostUtils.DisplayModifierAsSignedPercentage(robotBoost);

		Player player = Player.GetCurrentPlayer ();
		List<City> allCities = player.GetCities ();

		long neutroiumGeneration = 0;
		int strategicCount = 0;

		for (int i = 0; i < allCities.Count; i++) {
			City currentCity = allCities[i];
			List<Structure> cityStructures = currentCity.GetStructures ();
			// Each city's type is decided from its first structure only. Its subtype marks the
			// city as a harvest outpost, a strategic outpost or neither.
			Structure structureCheck = cityStructures [0];

			if (structureCheck.Subtype.Equals ("outpost_harvest")) {
				StructureLevel harvestLevel = (StructureLevel)structureCheck.GetCurrentLevel();
				List<Currency> resourceList = harvestLevel.GeneratedResources;
				// Only the first generated resource is read, as a per-minute quantity. For
				// example, 50 per minute adds 3,000 per hour.
				long neutroiumPerMin = resourceList [0].Quantity;
				long neutroiumPerHour = neutroiumPerMin * 60;
				neutroiumGeneration += neutroiumPerHour;
				// Harvest outposts count toward the built total as well as strategic ones. Cities
				// of any other subtype add nothing.
				strategicCount++;

			} else if (structureCheck.Subtype.Equals ("outpost_strategic")) {
				strategicCount++;
			}
		}

		neutroiumGenerationValue.text = CostUtils.LargeValueFormat (neutroiumGeneration);
		// This text is set and then hidden on the next line, so it is not shown in this state.
		engineeringCurrentBuilding.text = "Building <color=#9AD5FE>Outpost Gamma</color>";
		engineeringCurrentBuilding.gameObject.SetActive (false);
		engineerTimeRemaining.gameObject.SetActive (false);
		// The color tag is split across both arguments. The opening tag goes before the count and
		// the closing tag after the maximum, so "2/3" is colored as a whole.
		currentOutpostValue.text = string.Format (LanguageContext.GetScriptLanguageEntry (outpostsBuiltTag), "<color=#9AD5FE>" + strategicCount, MAX_OUTPOSTS + "</color>");
		progressDialObject.gameObject.SetActive (false);

		// All pips are disabled whatever the outpost count.
		for (int i = 0; i < pips.Length; i++) {
			pips[i].enabled = false;
		}
        
		currentOutpostValue.gameObject.SetActive (true);
	}
}
