/*
 * Maps each buff type to a localization key for its short display name and returns the translated
 * text, the same way BuffDescriptions does for longer descriptions. The constructor fills nameMap
 * once. Get forwards to GetTagFromMap, which looks the key up, passes it to GetScriptLanguageEntry
 * and returns null for a buff type with no entry.
 */
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class BuffNames {

	/// <summary>
	/// Resource names put the bonus figure in the Translate text itself, e.g. "+50% Alloy
	/// Generated"; nothing in this class computes it.
	/// </summary>
	[Translate("+50% Alloy Generated", false)]
	public const string resource_generation_alloy_name = "resource_generation_alloy_name";
	[Translate("+50% Food Generated", false)]
	public const string resource_generation_food_name = "resource_generation_food_name";
	[Translate("+50% Oil Generated", false)]
	public const string resource_generation_oil_name = "resource_generation_oil_name";
	[Translate("+50% Tech Generated", false)]
	public const string resource_generation_tech_name = "resource_generation_tech_name";
	[Translate("+50% Neutronium Generated", false)]
	public const string resource_generation_neutronium_name = "resource_generation_neutronium_name";
	/// <summary>
	/// The +25% here matches the 25% in the BuffDescriptions hero XP text, but the two classes keep
	/// their figures separately, so changing one leaves the other as it was.
	/// </summary>
	[Translate("+25% Hero XP", false)]
	public const string hero_xp_name = "hero_xp_name";
	[Translate("Anti-Scouting", false)]
	public const string anti_scout_name = "anti_scout_name";
	[Translate("+50% Gathering Speed", false)]
	public const string gathering_buff_name = "gathering_buff_name";

	/// <summary>
	/// Attack boost names for the same nine categories as the defense block below; these names
	/// carry no figure.
	/// </summary>
	[Translate("Structure Attack Boost", false)]
	public const string attack_structure_name = "attack_structure_name";
	[Translate("Light Infantry Attack Boost", false)]
	public const string attack_light_infantry_name = "attack_light_infantry_name";
	[Translate("Heavy Infantry Attack Boost", false)]
	public const string attack_heavy_infantry_name = "attack_heavy_infantry_name";
	[Translate("Vehicle Attack Boost", false)]
	public const string attack_vehicle_name = "attack_vehicle_name";
	[Translate("Air Attack Boost", false)]
	public const string attack_air_name = "attack_air_name";
	[Translate("Basic Defense Attack Boost", false)]
	public const string attack_basic_defense_name = "attack_basic_defense_name";
	[Translate("Advanced Defense Attack Boost", false)]
	public const string attack_advanced_defense_name = "attack_advanced_defense_name";
	[Translate("Experimental Defense Attack Boost", false)]
	public const string attack_experimental_defense_name = "attack_experimental_defense_name";
	[Translate("Air Defense Attack Boost", false)]
	public const string attack_air_defense_name = "attack_air_defense_name";

	[Translate("Structure Defense Boost", false)]
	public const string defense_structure_name = "defense_structure_name";
	[Translate("Light Infantry Defense Boost", false)]
	public const string defense_light_infantry_name = "defense_light_infantry_name";
	[Translate("Heavy Infantry Defense Boost", false)]
	public const string defense_heavy_infantry_name = "defense_heavy_infantry_name";
	[Translate("Vehicle Defense Boost", false)]
	public const string defense_vehicle_name = "defense_vehicle_name";
	/// <summary>
	/// DefenseAir's text reads close to DefenseAirDefense's below, but the keys differ
	/// (defense_air_name versus defense_air_defense_name), so each BuffType shows its own text.
	/// </summary>
	[Translate("Air Defense Boost", false)]
	public const string defense_air_name = "defense_air_name";
	[Translate("Basic Defense Defense Boost", false)]
	public const string defense_basic_defense_name = "defense_basic_defense_name";
	[Translate("Advanced Defense Defense Boost", false)]
	public const string defense_advanced_defense_name = "defense_advanced_defense_name";
	[Translate("Experimental Defense Defense Boost", false)]
	public const string defense_experimental_defense_name = "defense_experimental_defense_name";
	[Translate("Air Defense Defense Boost", false)]
	public const string defense_air_defense_name = "defense_air_defense_name";

	/// <summary>
	/// Keyed by BuffType; written only in the constructor and read only by GetTagFromMap.
	/// </summary>
	Dictionary<BuffType, string> nameMap = new Dictionary<BuffType, string>();

	/// <summary>
	/// A duplicate BuffType in these Add calls throws ArgumentException and aborts construction;
	/// insertion order does not affect lookups.
	/// </summary>
	public BuffNames () {
		nameMap.Add(BuffType.ResourceGenerationAlloy, resource_generation_alloy_name);
		nameMap.Add(BuffType.ResourceGenerationFood, resource_generation_food_name);
		nameMap.Add(BuffType.ResourceGenerationNeutronium, resource_generation_neutronium_name);
		nameMap.Add(BuffType.ResourceGenerationOil, resource_generation_oil_name);
		nameMap.Add(BuffType.ResourceGenerationTech, resource_generation_tech_name);
		nameMap.Add(BuffType.HeroXP, hero_xp_name);

		nameMap.Add(BuffType.AttackStructure, attack_structure_name);
		nameMap.Add(BuffType.AttackLightInfantry, attack_light_infantry_name);
		nameMap.Add(BuffType.AttackHeavyInfantry, attack_heavy_infantry_name);
		nameMap.Add(BuffType.AttackVehicle, attack_vehicle_name);
		nameMap.Add(BuffType.AttackAir, attack_air_name);
		nameMap.Add(BuffType.AttackBasicDefense, attack_basic_defense_name);
		nameMap.Add(BuffType.AttackAdvancedDefense, attack_advanced_defense_name);
		nameMap.Add(BuffType.AttackExperimentalDefense, attack_experimental_defense_name);
		nameMap.Add(BuffType.AttackAirDefense, attack_air_defense_name);

		nameMap.Add(BuffType.DefenseStructure, defense_structure_name);
		nameMap.Add(BuffType.DefenseLightInfantry, defense_light_infantry_name);
		nameMap.Add(BuffType.DefenseHeavyInfantry, defense_heavy_infantry_name);
		nameMap.Add(BuffType.DefenseVehicle, defense_vehicle_name);
		nameMap.Add(BuffType.DefenseAir, defense_air_name);
		nameMap.Add(BuffType.DefenseBasicDefense, defense_basic_defense_name);
		nameMap.Add(BuffType.DefenseAdvancedDefense, defense_advanced_defense_name);
		nameMap.Add(BuffType.DefenseExperimentalDefense, defense_experimental_defense_name);
		nameMap.Add(BuffType.DefenseAirDefense, defense_air_defense_name);

		// Gathering maps to gathering_buff_name, so Get(BuffType.Gathering) returns the
		// translation of that key.
		nameMap.Add(BuffType.Gathering, gathering_buff_name);
	}

	/// <summary>
	/// Example: Get(BuffType.DefenseVehicle) resolves "defense_vehicle_name" and returns
	/// GetScriptLanguageEntry of it; for an unmapped type the caller receives null.
	/// </summary>
	public string Get(BuffType buffType) {
		return GetTagFromMap(buffType, nameMap);
	}

	/// <summary>
	/// TryGetValue leaves tag null on a miss; since every added value is a non-null const, the null
	/// check only fires for a missing key.
	/// </summary>
	string GetTagFromMap (BuffType buffType, Dictionary<BuffType, string> dictionary) {
		string tag = null;
		dictionary.TryGetValue(buffType, out tag);
		if (tag != null) {
			return tag.GetScriptLanguageEntry();
		}
		return null;
	}
}
