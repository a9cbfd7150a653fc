/*
 * Maps each buff type to a localization key for its long description and returns the translated
 * text. The constants pair keys with Translate texts, and the constructor adds key entries to
 * descriptionMap. Get forwards to GetTagFromMap, which looks the key up and passes it to
 * GetScriptLanguageEntry. A buff type with no map entry yields null instead of throwing, so
 * callers receive null for a missing description. BuffNames follows the same pattern for short
 * names, keyed by the same BuffType values.
 */
using System.Collections.Generic;
using UnityEngine;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class BuffDescriptions {

    /// <summary>
    /// The 50% and 25% figures appear only in these Translate texts, not in any value this class
    /// reads, so editing them changes display only.
    /// </summary>
    [Translate("Increases your Alloy generation by 50%.", false)]
    public const string resource_generation_alloy_description = "resource_generation_alloy_description";
    [Translate("Increases your Food generation by 50%.", false)]
    public const string resource_generation_food_description = "resource_generation_food_description";
    [Translate("Increases your Oil generation by 50%.", false)]
    public const string resource_generation_oil_description = "resource_generation_oil_description";
    [Translate("Increases your Tech generation by 50%.", false)]
    public const string resource_generation_tech_description = "resource_generation_tech_description";
    [Translate("Increases your Neutronium generation by 50%.", false)]
    public const string resource_generation_neutronium_description = "resource_generation_neutronium_description";
    /// <summary>
    /// The key here is "buff_hero_xp_description", which does not follow the field name; only the
    /// string value reaches GetScriptLanguageEntry, so that value is what a translation must be
    /// stored under.
    /// </summary>
    [Translate("Increases your Hero XP gain by 25%. (excludes items)", false)]
    public const string hero_xp_description = "buff_hero_xp_description";
    [Translate("Prevents you from being scouted by other players.", false)]
    public const string anti_scout_description = "anti_scout_description";
    [Translate("Improves your units gathering speed when deployed on the map.", false)]
    public const string resource_gathering_description = "resource_gathering_description";

    /// <summary>
    /// Attack descriptions, one per unit or defense category; the defense block below mirrors this
    /// set one for one.
    /// </summary>
    [Translate("Increases the attack value of your Structures.", false)]
    public const string attack_structure_description = "attack_structure_description";
    [Translate("Increases the attack value of your Light Infantry.", false)]
    public const string attack_light_infantry_description = "attack_light_infantry_description";
    [Translate("Increases the attack value of your Heavy Infantry.", false)]
    public const string attack_heavy_infantry_description = "attack_heavy_infantry_description";
    [Translate("Increases the attack value of your Vehicles.", false)]
    public const string attack_vehicle_description = "attack_vehicle_description";
    [Translate("Increases the attack value of your Air Units.", false)]
    public const string attack_air_description = "attack_air_description";
    [Translate("Increases the attack value of your Basic Defense.", false)]
    public const string attack_basic_defense_description = "attack_basic_defense_description";
    [Translate("Increases the attack value of your Advanced Defense.", false)]
    public const string attack_advanced_defense_description = "attack_advanced_defense_description";
    [Translate("Increases the attack value of your Experimental Defense.", false)]
    public const string attack_experimental_defense_description = "attack_experimental_defense_description";
    [Translate("Increases the attack value of your Air Defense.", false)]
    public const string attack_air_defense_description = "attack_air_defense_description";

    /// <summary>
    /// Defense counterparts to the attack keys, covering the same nine categories in the same
    /// order.
    /// </summary>
    [Translate("Increases the defense value of your Structures.", false)]
    public const string defense_structure_description = "defense_structure_description";
    [Translate("Increases the defense value of your Light Infantry.", false)]
    public const string defense_light_infantry_description = "defense_light_infantry_description";
    [Translate("Increases the defense value of your Heavy Infantry.", false)]
    public const string defense_heavy_infantry_description = "defense_heavy_infantry_description";
    [Translate("Increases the defense value of your Vehicles.", false)]
    public const string defense_vehicle_description = "defense_vehicle_description";
    [Translate("Increases the defense value of your Air Units.", false)]
    public const string defense_air_description = "defense_air_description";
    [Translate("Increases the defense value of your Basic Defense.", false)]
    public const string defense_basic_defense_description = "defense_basic_defense_description";
    [Translate("Increases the defense value of your Advanced Defense.", false)]
    public const string defense_advanced_defense_description = "defense_advanced_defense_description";
    [Translate("Increases the defense value of your Experimental Defense.", false)]
    public const string defense_experimental_defense_description = "defense_experimental_defense_description";
    [Translate("Increases the defense value of your Air Defense.", false)]
    public const string defense_air_defense_description = "defense_air_defense_description";

    /// <summary>
    /// Keyed by BuffType; filled in the constructor and only read by GetTagFromMap afterward.
    /// </summary>
    Dictionary<BuffType, string> descriptionMap = new Dictionary<BuffType, string>();

    /// <summary>
    /// Each Add must use a distinct BuffType: a repeated key throws ArgumentException and the
    /// object is never built. Neutronium is added before Oil and Tech, unlike the constant order
    /// above, and entry order has no effect on lookups.
    /// </summary>
    public BuffDescriptions () {
        descriptionMap.Add(BuffType.ResourceGenerationAlloy, resource_generation_alloy_description);
        descriptionMap.Add(BuffType.ResourceGenerationFood, resource_generation_food_description);
        descriptionMap.Add(BuffType.ResourceGenerationNeutronium, resource_generation_neutronium_description);
        descriptionMap.Add(BuffType.ResourceGenerationOil, resource_generation_oil_description);
        descriptionMap.Add(BuffType.ResourceGenerationTech, resource_generation_tech_description);
        descriptionMap.Add(BuffType.HeroXP, hero_xp_description);

        descriptionMap.Add(BuffType.AttackStructure, attack_structure_description);
        descriptionMap.Add(BuffType.AttackLightInfantry, attack_light_infantry_description);
        descriptionMap.Add(BuffType.AttackHeavyInfantry, attack_heavy_infantry_description);
        descriptionMap.Add(BuffType.AttackVehicle, attack_vehicle_description);
        descriptionMap.Add(BuffType.AttackAir, attack_air_description);
        descriptionMap.Add(BuffType.AttackBasicDefense, attack_basic_defense_description);
        descriptionMap.Add(BuffType.AttackAdvancedDefense, attack_advanced_defense_description);
        descriptionMap.Add(BuffType.AttackExperimentalDefense, attack_experimental_defense_description);
        descriptionMap.Add(BuffType.AttackAirDefense, attack_air_defense_description);

        descriptionMap.Add(BuffType.DefenseStructure, defense_structure_description);
        descriptionMap.Add(BuffType.DefenseLightInfantry, defense_light_infantry_description);
        descriptionMap.Add(BuffType.DefenseHeavyInfantry, defense_heavy_infantry_description);
        descriptionMap.Add(BuffType.DefenseVehicle, defense_vehicle_description);
        descriptionMap.Add(BuffType.DefenseAir, defense_air_description);
        descriptionMap.Add(BuffType.DefenseBasicDefense, defense_basic_defense_description);
        descriptionMap.Add(BuffType.DefenseAdvancedDefense, defense_advanced_defense_description);
        descriptionMap.Add(BuffType.DefenseExperimentalDefense, defense_experimental_defense_description);
        descriptionMap.Add(BuffType.DefenseAirDefense, defense_air_defense_description);

        // Gathering maps to resource_gathering_description, whose key lacks the word buff that the
        // BuffNames key for the same type includes.
        descriptionMap.Add(BuffType.Gathering, resource_gathering_description);
    }

    /// <summary>
    /// Example: Get(BuffType.AttackAir) finds "attack_air_description" and returns
    /// GetScriptLanguageEntry of it; a type absent from the map returns null.
    /// </summary>
    public string Get(BuffType buffType) {
        return GetTagFromMap(buffType, descriptionMap);
    }

    /// <summary>
    /// Receives the map as a parameter, and Get passes descriptionMap. The out tag stays null on a
    /// miss, which the null check turns into a null result.
    /// </summary>
    string GetTagFromMap (BuffType buffType, Dictionary<BuffType, string> dictionary) {
        string tag = null;
        dictionary.TryGetValue(buffType, out tag);
        // This null check stands in for TryGetValue's return value; a mapped entry is never null,
        // because every value added is a non-null const.
        if (tag != null) {
            return tag.GetScriptLanguageEntry();
        }
        return null;
    }
}
