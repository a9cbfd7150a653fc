/*
 * Maps each UnitSpecificType value to a localization key for its description and resolves that key
 * to text on request. Key constants attach English wording through their attribute, and the
 * constructor adds each of them once to a per-instance dictionary, grouped by unit family and
 * tier. Get reads the dictionary via GetTagFromMap, which passes a found key to
 * LanguageContext.GetScriptLanguageEntry and returns the result, or returns null for a unit type
 * with no entry. The map is only written during construction, so lookups afterwards always see the
 * same set of pairs.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class UnitDescriptions {

	/// <summary>
	/// The string value of each constant, not its field name, is the key stored in the map and
	/// passed to LanguageContext. For the basic, advanced, experimental and air defense groups the
	/// two are identical.
	/// </summary>
	[Translate("A weak city defense.")]
	public const string basic_defense_tier0_description = "basic_defense_tier0_description";
	[Translate("A city defense.")]
	public const string basic_defense_tier1_description = "basic_defense_tier1_description";
	[Translate("A moderately strong city defense.")]
	public const string basic_defense_tier2_description = "basic_defense_tier2_description";
	[Translate("A strong city defense.")]
	public const string basic_defense_tier3_description = "basic_defense_tier3_description";
	[Translate("A very strong city defense.")]
	public const string basic_defense_tier4_description = "basic_defense_tier4_description";

	[Translate("An advanced city defense.")]
	public const string advanced_defense_tier1_description = "advanced_defense_tier1_description";
	[Translate("A moderately strong and advanced city defense.")]
	public const string advanced_defense_tier2_description = "advanced_defense_tier2_description";
	[Translate("A strong and advanced city defense.")]
	public const string advanced_defense_tier3_description = "advanced_defense_tier3_description";
	[Translate("A very strong and advanced city defense.")]
	public const string advanced_defense_tier4_description = "advanced_defense_tier4_description";

	[Translate("An experimental city defense.")]
	public const string experimental_defense_tier1_description = "experimental_defense_tier1_description";
	[Translate("A moderately strong and experimental city defense.")]
	public const string experimental_defense_tier2_description = "experimental_defense_tier2_description";
	[Translate("A strong and experimental city defense.")]
	public const string experimental_defense_tier3_description = "experimental_defense_tier3_description";
	[Translate("A very strong and experimental city defense.")]
	public const string experimental_defense_tier4_description = "experimental_defense_tier4_description";

	[Translate("An air defense.")]
	public const string air_defense_tier1_description = "air_defense_tier1_description";
	[Translate("A moderately strong air defense.")]
	public const string air_defense_tier2_description = "air_defense_tier2_description";
	[Translate("A strong air defense.")]
	public const string air_defense_tier3_description = "air_defense_tier3_description";
	[Translate("A very strong air defense.")]
	public const string air_defense_tier4_description = "air_defense_tier4_description";

	/// <summary>
	/// The tier4 speed key belongs to this group by name, but the constructor pairs it with
	/// UnitSpecificType.PrototypeVehicle_Tier4_Speed.
	/// </summary>
	[Translate ("A ground vehicle.")]
	public const string ground_vehicle_tier1_description = "ground_vehicle_tier1_description";
	[Translate ("A moderately strong ground vehicle.")]
	public const string ground_vehicle_tier2_description = "ground_vehicle_tier2_description";
	[Translate ("A strong ground vehicle.")]
	public const string ground_vehicle_tier3_description = "ground_vehicle_tier3_description";
	[Translate ("A very strong ground vehicle.")]
	public const string ground_vehicle_tier4_description = "ground_vehicle_tier4_description";
	[Translate ("A strong and fast ground vehicle.")]
	public const string ground_vehicle_tier4_speed_description = "ground_vehicle_tier4_speed_description";

	[Translate("An aircraft.")]
	public const string air_vehicle_tier1_description = "air_vehicle_tier1_description";
	[Translate("A moderately strong aircraft.")]
	public const string air_vehicle_tier2_description = "air_vehicle_tier2_description";
	[Translate("A strong aircraft.")]
	public const string air_vehicle_tier3_description = "air_vehicle_tier3_description";
	[Translate("A very strong aircraft.")]
	public const string air_vehicle_tier4_description = "air_vehicle_tier4_description";

	/// <summary>
	/// These keys are named light_vehicle, but the constructor pairs them with the
	/// LightInfantry_Tier1 to Tier4 types. Their wording describes soldiers.
	/// </summary>
	[Translate ("Lightly armored ground soldiers.")]
	public const string light_vehicle_tier1_description = "light_vehicle_tier1_description";
	[Translate ("Moderately strong and lightly armored ground soldiers.")]
	public const string light_vehicle_tier2_description = "light_vehicle_tier2_description";
	[Translate ("Strong and lightly armored ground soldiers.")]
	public const string light_vehicle_tier3_description = "light_vehicle_tier3_description";
	[Translate ("Very strong and lightly armored ground soldiers.")]
	public const string light_vehicle_tier4_description = "light_vehicle_tier4_description";

	[Translate("Heavily armored ground soldiers.")]
	public const string heavy_infantry_tier1_description = "heavy_infantry_tier1_description";
	[Translate("Moderately strong and heavily armored ground soldiers.")]
	public const string heavy_infantry_tier2_description = "heavy_infantry_tier2_description";
	[Translate("Strong and heavily armored ground soldiers.")]
	public const string heavy_infantry_tier3_description = "heavy_infantry_tier3_description";
	[Translate("Very strong and heavily armored ground soldiers.")]
	public const string heavy_infantry_tier4_description = "heavy_infantry_tier4_description";

	/// <summary>
	/// alien_tier4_description is the key for Alien_Tier4. The four Alien_*_Tier4 variants near the
	/// end of the class use separate keys.
	/// </summary>
	[Translate("Heavily armored alien soldiers.")]
	public const string alien_tier1_description = "alien_tier1_description";
	[Translate("Moderately strong and heavily armored alien soldiers.")]
	public const string alien_tier2_description = "alien_tier2_description";
	[Translate("Strong and heavily armored alien soldiers.")]
	public const string alien_tier3_description = "alien_tier3_description";
	[Translate("Very strong and heavily armored alien soldiers.")]
	public const string alien_tier4_description = "alien_tier4_description";

    /// <summary>
    /// Here field names and values differ. For example, prototype_infantry_description holds
    /// "prototype_tier4_infantry_description", and that value is the key looked up. Searching
    /// localization data by field name would miss it.
    /// </summary>
    [Translate("Prototype unit that is strong against defenses.")]
    public const string prototype_infantry_description = "prototype_tier4_infantry_description";
    [Translate("Prototype unit that is strong against air.")]
    public const string prototype_air_description = "prototype_tier4_air_description";
    [Translate("Prototype unit that is strong against light infantry.")]
    public const string prototype_sniper_description = "prototype_tier4_sniper_description";
    [Translate("Prototype unit that is strong against vehicles.")]
    public const string prototype_vehicle_description = "prototype_tier4_vehicle_description";
    /// <summary>
    /// The constructor pairs this key with UnitSpecificType.MechVehicle_Tier4_Attack, not with a
    /// prototype type.
    /// </summary>
    [Translate("Prototype vehicle that is strong in offense, especially against vehicles.")]
    public const string prototype_vehicle_attack_description = "prototype_tier4_vehicle_attack_description";
    [Translate("Prototype unit that is strong in defense.")]
    public const string prototype_infantry_defense_description = "prototype_tier4_infantry_defense_description";

	/// <summary>
	/// Same pattern as the prototype keys: mech_infantry_description holds
	/// "mech_tier4_infantry_description", so the value is what reaches LanguageContext.
	/// </summary>
	[Translate("Mech unit that is strong against heavy infantry.")]
	public const string mech_infantry_description = "mech_tier4_infantry_description";
	[Translate("Mech unit that is strong against vehicles.")]
	public const string mech_vehicle_description = "mech_tier4_vehicle_description";
	[Translate("Mech unit that is strong against air.")]
	public const string mech_antiair_description = "mech_tier4_antiair_description";
	[Translate("Mech unit that is strong against all infantry.")]
	public const string mech_antipersonnel_description = "mech_tier4_antipersonnel_description";

	/// <summary>
	/// All four tiers share the same English wording but keep distinct keys, so each tier is looked
	/// up under its own entry.
	/// </summary>
	[Translate("Stealth squads with no specific strengths or weaknesses.")]
	public const string blackops_tier1_description = "blackops_tier1_description";
	[Translate("Stealth squads with no specific strengths or weaknesses.")]
	public const string blackops_tier2_description = "blackops_tier2_description";
	[Translate("Stealth squads with no specific strengths or weaknesses.")]
	public const string blackops_tier3_description = "blackops_tier3_description";
	[Translate("Stealth squads with no specific strengths or weaknesses.")]
	public const string blackops_tier4_description = "blackops_tier4_description";

	[Translate("Mind controlled aliens which are strong against air vehicles.")]
	public const string alien_tier4_lightinfantry_description = "alien_tier4_lightinfantry_description";
	[Translate("Mind controlled aliens which are strong against light infantry.")]
	public const string alien_tier4_heavyinfantry_description = "alien_tier4_heavyinfantry_description";
	[Translate("A flying alien vehicle which is strong against defenses.")]
	public const string alien_tier4_airvehicle_description = "alien_tier4_airvehicle_description";
	[Translate("An alien ground vehicle which is strong against light infantry.")]
	public const string alien_tier4_vehicle_description = "alien_tier4_vehicle_description";

    /// <summary>
    /// The constructor is the only code shown here that writes this, and GetTagFromMap reads it. No
    /// static instance exists, so each UnitDescriptions object builds its own map.
    /// </summary>
    private Dictionary<UnitSpecificType, string> descriptionMap = new Dictionary<UnitSpecificType, string> ();

	/// <summary>
	/// Dictionary.Add throws ArgumentException on a repeated key, so adding any UnitSpecificType
	/// twice makes construction fail. The order of the Add calls does not affect lookups, because
	/// each is keyed by enum value.
	/// </summary>
	public UnitDescriptions () {
		// Only the basic defense family has a Tier0 entry. The other families in this constructor
		// start at Tier1, and any unit type not added here makes Get return null.
		descriptionMap.Add (UnitSpecificType.BasicDefense_Tier0, basic_defense_tier0_description);
		descriptionMap.Add (UnitSpecificType.BasicDefense_Tier1, basic_defense_tier1_description);
		descriptionMap.Add (UnitSpecificType.BasicDefense_Tier2, basic_defense_tier2_description);
		descriptionMap.Add (UnitSpecificType.BasicDefense_Tier3, basic_defense_tier3_description);
		descriptionMap.Add (UnitSpecificType.BasicDefense_Tier4, basic_defense_tier4_description);

		descriptionMap.Add (UnitSpecificType.AdvancedDefense_Tier1, advanced_defense_tier1_description);
		descriptionMap.Add (UnitSpecificType.AdvancedDefense_Tier2, advanced_defense_tier2_description);
		descriptionMap.Add (UnitSpecificType.AdvancedDefense_Tier3, advanced_defense_tier3_description);
		descriptionMap.Add (UnitSpecificType.AdvancedDefense_Tier4, advanced_defense_tier4_description);

		descriptionMap.Add (UnitSpecificType.ExperimentalDefense_Tier1, experimental_defense_tier1_description);
		descriptionMap.Add (UnitSpecificType.ExperimentalDefense_Tier2, experimental_defense_tier2_description);
		descriptionMap.Add (UnitSpecificType.ExperimentalDefense_Tier3, experimental_defense_tier3_description);
		descriptionMap.Add (UnitSpecificType.ExperimentalDefense_Tier4, experimental_defense_tier4_description);

		descriptionMap.Add (UnitSpecificType.AirDefense_Tier1, air_defense_tier1_description);
		descriptionMap.Add (UnitSpecificType.AirDefense_Tier2, air_defense_tier2_description);
		descriptionMap.Add (UnitSpecificType.AirDefense_Tier3, air_defense_tier3_description);
		descriptionMap.Add (UnitSpecificType.AirDefense_Tier4, air_defense_tier4_description);

	
		// LightInfantry types are paired with the light_vehicle keys.
		// Get(UnitSpecificType.LightInfantry_Tier2), for example, looks up
		// "light_vehicle_tier2_description".
		descriptionMap.Add (UnitSpecificType.LightInfantry_Tier1, light_vehicle_tier1_description);
		descriptionMap.Add (UnitSpecificType.LightInfantry_Tier2, light_vehicle_tier2_description);
		descriptionMap.Add (UnitSpecificType.LightInfantry_Tier3, light_vehicle_tier3_description);
		descriptionMap.Add (UnitSpecificType.LightInfantry_Tier4, light_vehicle_tier4_description);
	
		descriptionMap.Add (UnitSpecificType.HeavyInfantry_Tier1, heavy_infantry_tier1_description);
		descriptionMap.Add (UnitSpecificType.HeavyInfantry_Tier2, heavy_infantry_tier2_description);
		descriptionMap.Add (UnitSpecificType.HeavyInfantry_Tier3, heavy_infantry_tier3_description);
		descriptionMap.Add (UnitSpecificType.HeavyInfantry_Tier4, heavy_infantry_tier4_description);

		descriptionMap.Add (UnitSpecificType.GroundVehicle_Tier1, ground_vehicle_tier1_description);
		descriptionMap.Add (UnitSpecificType.GroundVehicle_Tier2, ground_vehicle_tier2_description);
		descriptionMap.Add (UnitSpecificType.GroundVehicle_Tier3, ground_vehicle_tier3_description);
		descriptionMap.Add (UnitSpecificType.GroundVehicle_Tier4, ground_vehicle_tier4_description);
		// Listed with the ground vehicles. This prototype type takes the ground vehicle tier4
		// speed key rather than one of the prototype keys.
		descriptionMap.Add (UnitSpecificType.PrototypeVehicle_Tier4_Speed, ground_vehicle_tier4_speed_description);

		descriptionMap.Add (UnitSpecificType.AirVehicle_Tier1, air_vehicle_tier1_description);
		descriptionMap.Add (UnitSpecificType.AirVehicle_Tier2, air_vehicle_tier2_description);
		descriptionMap.Add (UnitSpecificType.AirVehicle_Tier3, air_vehicle_tier3_description);
		descriptionMap.Add (UnitSpecificType.AirVehicle_Tier4, air_vehicle_tier4_description);

		descriptionMap.Add (UnitSpecificType.Alien_Tier1, alien_tier1_description);
		descriptionMap.Add (UnitSpecificType.Alien_Tier2, alien_tier2_description);
		descriptionMap.Add (UnitSpecificType.Alien_Tier3, alien_tier3_description);
		descriptionMap.Add (UnitSpecificType.Alien_Tier4, alien_tier4_description);

		// Mech and prototype tier4 types are mixed here. Get(UnitSpecificType.MechInfantry_Tier4)
		// looks up "mech_tier4_infantry_description", because the constant's value differs from
		// its field name.
		descriptionMap.Add (UnitSpecificType.MechInfantry_Tier4, mech_infantry_description);
		descriptionMap.Add (UnitSpecificType.MechVehicle_Tier4, mech_vehicle_description);
		descriptionMap.Add (UnitSpecificType.MechAntiAir_Tier4, mech_antiair_description);
		descriptionMap.Add (UnitSpecificType.MechAntiPersonnel_Tier4, mech_antipersonnel_description);
		descriptionMap.Add (UnitSpecificType.PrototypeInfantry_Tier4, prototype_infantry_description);
		descriptionMap.Add (UnitSpecificType.PrototypeVehicle_Tier4, prototype_vehicle_description);
		descriptionMap.Add (UnitSpecificType.PrototypeSniper_Tier4, prototype_sniper_description);
		descriptionMap.Add (UnitSpecificType.PrototypeAir_Tier4, prototype_air_description);
		// MechVehicle_Tier4_Attack takes the prototype vehicle attack key, so its text comes from
		// "prototype_tier4_vehicle_attack_description". Changing either side of this pair changes
		// what that mech type displays.
		descriptionMap.Add (UnitSpecificType.MechVehicle_Tier4_Attack, prototype_vehicle_attack_description);
		descriptionMap.Add (UnitSpecificType.PrototypeInfantry_Tier4_Defense, prototype_infantry_defense_description);

		// Four types with four distinct keys but identical English wording, so their shown text
		// matches unless the language entries for those keys differ.
		descriptionMap.Add (UnitSpecificType.BlackOps_Tier1, blackops_tier1_description);
		descriptionMap.Add (UnitSpecificType.BlackOps_Tier2, blackops_tier2_description);
		descriptionMap.Add (UnitSpecificType.BlackOps_Tier3, blackops_tier3_description);
		descriptionMap.Add (UnitSpecificType.BlackOps_Tier4, blackops_tier4_description);

		// These four alien variants each have their own key, separate from the Alien_Tier4 entry
		// added above.
		descriptionMap.Add (UnitSpecificType.Alien_LightInfantry_Tier4, alien_tier4_lightinfantry_description);
		descriptionMap.Add (UnitSpecificType.Alien_HeavyInfantry_Tier4, alien_tier4_heavyinfantry_description);
		descriptionMap.Add (UnitSpecificType.Alien_AirVehicle_Tier4, alien_tier4_airvehicle_description);
		descriptionMap.Add (UnitSpecificType.Alien_Vehicle_Tier4, alien_tier4_vehicle_description);
    }

	/// <summary>
	/// Example: Get(UnitSpecificType.BasicDefense_Tier2) finds "basic_defense_tier2_description"
	/// and returns whatever LanguageContext.GetScriptLanguageEntry returns for it. A type with no
	/// entry returns null.
	/// </summary>
	public string Get (UnitSpecificType unitType) {
		return GetTagFromMap(unitType, descriptionMap);
	}

	/// <summary>
	/// Takes the dictionary as a parameter, and Get passes descriptionMap.
	/// </summary>
	private string GetTagFromMap (UnitSpecificType unitType, Dictionary<UnitSpecificType, string> dictionary) {

		string tag = null;

		// On a missing key, TryGetValue sets tag to null. Its bool result is not needed because
		// every stored value is a non-null constant.
		dictionary.TryGetValue (unitType, out tag);

		// Null here means only that the unit type has no entry, since no null value is ever added.
		if (tag != null) {
			return LanguageContext.GetScriptLanguageEntry(tag);
		}

		// Reached only for unit types absent from the map. LanguageContext is not called in that
		// case, and callers of Get must handle null.
		return null;

	}

}
