/*
 * Turns a scouting research level into a readable sentence about what that level reveals. Each
 * constant is a localization key, and its attribute carries the English text. The static
 * constructor maps levels 0 to 10 to arrays of these keys. GetLevelDescription translates each key
 * for a level through LanguageContext and joins the results as a list that ends with the
 * translated "and" and a period.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public static class ResearchLevelDescriptionsScouting {
	
	//Level descriptions
	[Translate("Estimate Total Units", false)] public const string estimateTotalUnits = "scouting_estimate_total_units";
	[Translate("Territory Supply", false)] public const string territorySupply = "scouting_territory_supply";
	[Translate("Territory Control Value", false)] public const string territoryControlValue = "scouting_territory_control_value";
	[Translate("Controlling Alliance's Tag", false)] public const string controllingAllianceTag = "scouting_controlling_alliance_tag";
	[Translate("Controlling Alliance's Name", false)] public const string controllingAllianceName = "scouting_controlling_alliance_name";
	[Translate("Controlling Alliance's UID", false)] public const string controllingAllianceUID = "scouting_controlling_alliance_uid";
	[Translate("Currency At Location", false)] public const string currencyAtLocation = "scouting_currency_at_location";
	[Translate("Currency Available For Stealing From a City", false)] public const string currencyToStealInCity = "scouting_currency_to_steal_in_city";
	[Translate("Accurate Total Units", false)] public const string accurateTotalUnits = "scouting_accurate_total_units";
	[Translate("Hero Present", false)] public const string heroPresent = "scouting_hero_present";
	[Translate("Hero Name", false)] public const string heroName = "scouting_hero_name";
	[Translate("Hero Portrait", false)] public const string heroPortrait = "scouting_hero_portrait";
	[Translate("Hero Level", false)] public const string heroLevel = "scouting_hero_level";
	[Translate("Unit Type Breakdown", false)] public const string unitTypeBreakdown = "scouting_unit_type_breakdown";
	[Translate("Full Unit Breakdown", false)] public const string fullUnitBreakdown = "scouting_full_unit_breakdown";
	[Translate("Combat Related Stats of Player", false)] public const string playerCombatStats = "scouting_player_combat_stats";
	[Translate("Total Attack Value of Structures", false)] public const string structuresAttackValue = "scouting_structures_attack_value";
	[Translate("Fake Army Negation", false)] public const string fakeArmyNegation = "scouting_fake_army_negation";

	//Other text
	[Translate("and", false)] public const string andString = "scouting_and";

	/// <summary>
	/// Set once by the static constructor. A level outside 0..10 makes the indexer in
	/// GetLevelDescription throw KeyNotFoundException.
	/// </summary>
	public static Dictionary<int, string[]> levelDescriptions;

	/// <summary>
	/// For keys A, B and C the result is "A, B and C.": the first part is added bare, middle parts
	/// get a comma prefix, and the last part gets " and " only when there is more than one key. A
	/// single key gives "A.", and two keys give "A and B." with no comma.
	/// </summary>
	public static string GetLevelDescription(int level) {
		string[] levelDescription = levelDescriptions[level];

		string joinedDescription = string.Empty;
		for(int i = 0; i < levelDescription.Length; i++) {
			string descriptionPart = levelDescription[i];

			// The last-part check is tested before the i == 0 check, so a one-element array takes
			// this branch.
			if(levelDescription.Length-1 == i) {
				string lastDescriptionPart = string.Empty;

				if(levelDescription.Length > 1) {
					lastDescriptionPart = " "+LanguageContext.GetScriptLanguageEntry(andString)+" "+LanguageContext.GetScriptLanguageEntry(descriptionPart)+".";
				}
				else {
					lastDescriptionPart = LanguageContext.GetScriptLanguageEntry(descriptionPart)+".";
				}
				
				joinedDescription += lastDescriptionPart;
			}
			else if(i == 0) {
				joinedDescription += LanguageContext.GetScriptLanguageEntry(descriptionPart);
			}
			else {
				string descriptionMiddlePart =  ", "+LanguageContext.GetScriptLanguageEntry(descriptionPart);
				joinedDescription += descriptionMiddlePart;
			}
		}
		
		return joinedDescription;
	}
	
	/// <summary>
	/// Each array's order is the order its parts appear in the sentence; for example, level 4 lists
	/// the portrait before the name.
	/// </summary>
	static ResearchLevelDescriptionsScouting() {
		Dictionary<int, string[]> levelDescriptions = new Dictionary<int, string[]>();
		levelDescriptions.Add(0, new string[] { estimateTotalUnits }); 
		levelDescriptions.Add(1, new string[] { territorySupply, territoryControlValue, controllingAllianceTag, controllingAllianceName, controllingAllianceUID }); 
		levelDescriptions.Add(2, new string[] { currencyAtLocation, currencyToStealInCity }); 
		levelDescriptions.Add(3, new string[] { accurateTotalUnits }); 
		levelDescriptions.Add(4, new string[] { heroPresent, heroPortrait, heroName }); 
		levelDescriptions.Add(5, new string[] { heroLevel }); 
		levelDescriptions.Add(6, new string[] { unitTypeBreakdown }); 
		levelDescriptions.Add(7, new string[] { fullUnitBreakdown }); 
		levelDescriptions.Add(8, new string[] { playerCombatStats }); 
		levelDescriptions.Add(9, new string[] { structuresAttackValue }); 
		levelDescriptions.Add(10, new string[] { fakeArmyNegation }); 

		ResearchLevelDescriptionsScouting.levelDescriptions = levelDescriptions;
	}
}
