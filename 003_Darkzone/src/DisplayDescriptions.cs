/*
 * Supplies the descriptive text for player display stats. Each PlayerDisplayStatsType value is
 * paired with a localization key, and Get returns that key's entry in the current language. All
 * setup happens in the constructor, which fills a per-instance dictionary. After that, each Get is
 * one dictionary lookup followed by one LanguageContext call. A stat type that is not registered
 * returns null rather than throwing, so callers need to handle a missing description. The lookup
 * path matches AttributeNames, keyed here by a different enum.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using System.Collections.Generic;
using UnityEngine;

// This class is just for knowledge obtained from the hover over a PlayerDisplayStatsType
public class DisplayDescriptions
{

    /// <summary>
    /// Each constant's value is the key string passed to LanguageContext, and the Translate
    /// attribute holds a readable label. Names and key strings are identical throughout. This
    /// constant and the next one both carry an extra "name" part in name and key alike, so renaming
    /// one without the other would desynchronise the pair.
    /// </summary>
    [Translate("Infantry Defense")]
    public const string infantry_defense_name_description = "infantry_defense_name_description";

    [Translate("Vehicle Defense")]
    public const string vehicle_defense_name_description = "vehicle_defense_name_description";

    [Translate("Wall Defense")]
    public const string wall_defense_description = "wall_defense_description";

    [Translate("Unit Production Speed")]
    public const string troop_production_speed_description = "troop_production_speed_description";

    [Translate("Factory Production Speed")]
    public const string factory_production_speed_description = "factory_production_speed_description";

    [Translate("Defense Production Speed")]
    public const string defense_production_speed_description = "defense_production_speed_description";

    /// <summary>
    /// The key text must match the language entry exactly, spelling included. Correcting it here
    /// alone would make the lookup resolve to a different, possibly absent, entry.
    /// </summary>
    [Translate("Defense Effectiveness")]
    public const string defense_effectivness_description = "defense_effectivness_description";

    [Translate("Hero Determination")]
    public const string hero_determination_description = "hero_determination_description";

    [Translate("Combat Veteran")]
    public const string combat_veteran_description = "combat_veteran_description";

    [Translate("Deployment Tactics")]
    public const string deployment_tactics_description = "deployment_tactics_description";

    [Translate("Reactive Armor")]
    public const string reactive_armor_description = "reactive_armor_description";

    [Translate("Defense Strategist")]
    public const string defense_strategist_description = "defense_strategist_description";

    [Translate("Reinforced Fortifications")]
    public const string reinforced_fortifications_description = "reinforced_fortifications_description";

    [Translate("Defense Production")]
    public const string defense_production_description = "defense_production_description";

    /// <summary>
    /// The tier efficiency keys come in infantry, vehicle and defense triples for tiers 1 to 4,
    /// twelve constants in all.
    /// </summary>
    [Translate("Tier 1 Infantry Efficiency")]
    public const string tier1_infantry_efficiency_description = "tier1_infantry_efficiency_description";

    [Translate("Tier 1 Vehicle Efficiency")]
    public const string tier1_vehicle_efficiency_description = "tier1_vehicle_efficiency_description";

    [Translate("Tier 1 Defense Efficiency")]
    public const string tier1_defense_efficiency_description = "tier1_defense_efficiency_description";

    [Translate("Tier 2 Infantry Efficiency")]
    public const string tier2_infantry_efficiency_description = "tier2_infantry_efficiency_description";

    [Translate("Tier 2 Vehicle Efficiency")]
    public const string tier2_vehicle_efficiency_description = "tier2_vehicle_efficiency_description";

    [Translate("Tier 2 Defense Efficiency")]
    public const string tier2_defense_efficiency_description = "tier2_defense_efficiency_description";

    /// <summary>
    /// This key sits between the tier 2 and tier 3 groups. Its position has no effect on lookup,
    /// because the map is keyed by enum value rather than by order.
    /// </summary>
    [Translate("Resource Generation")]
    public const string resource_generation_all_description = "resource_generation_all_description";

    [Translate("Tier 3 Infantry Efficiency")]
    public const string tier3_infantry_efficiency_description = "tier3_infantry_efficiency_description";

    [Translate("Tier 3 Vehicle Efficiency")]
    public const string tier3_vehicle_efficiency_description = "tier3_vehicle_efficiency_description";

    [Translate("Tier 3 Defense Efficiency")]
    public const string tier3_defense_efficiency_description = "tier3_defense_efficiency_description";

    [Translate("Tier 4 Infantry Efficiency")]
    public const string tier4_infantry_efficiency_description = "tier4_infantry_efficiency_description";

    [Translate("Tier 4 Vehicle Efficiency")]
    public const string tier4_vehicle_efficiency_description = "tier4_vehicle_efficiency_description";

    [Translate("Tier 4 Defense Efficiency")]
    public const string tier4_defense_efficiency_description = "tier4_defense_efficiency_description";
    
    /// <summary>
    /// Keyed by stat type, with the raw key string as the value. The stored strings are not
    /// translated until Get is called, so the text follows the language active at that call.
    /// </summary>
    Dictionary<PlayerDisplayStatsType, string> playerDisplayStatsMap = new Dictionary<PlayerDisplayStatsType, string>();

    /// <summary>
    /// Registers all 27 constants above, one enum value each. Add throws on a duplicate key, so
    /// listing a stat type twice breaks construction. A new stat needs both a constant and a line
    /// here, otherwise Get returns null for it.
    /// </summary>
    public DisplayDescriptions()
    {
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.infantry_defense, infantry_defense_name_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.vehicle_defense, vehicle_defense_name_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.wall_defense, wall_defense_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.troop_production_speed, troop_production_speed_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.factory_production_speed, factory_production_speed_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.defense_production_speed, defense_production_speed_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.defense_effectivness, defense_effectivness_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.hero_determination, hero_determination_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.combat_veteran, combat_veteran_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.deployment_tactics, deployment_tactics_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.reactive_armor, reactive_armor_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.defense_strategist, defense_strategist_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.reinforced_fortifications, reinforced_fortifications_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.defense_production, defense_production_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier1_infantry_efficiency, tier1_infantry_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier1_vehicle_efficiency, tier1_vehicle_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier1_defense_efficiency, tier1_defense_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier2_infantry_efficiency, tier2_infantry_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier2_vehicle_efficiency, tier2_vehicle_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier2_defense_efficiency, tier2_defense_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.resource_generation_all, resource_generation_all_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier3_infantry_efficiency, tier3_infantry_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier3_vehicle_efficiency, tier3_vehicle_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier3_defense_efficiency, tier3_defense_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier4_infantry_efficiency, tier4_infantry_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier4_vehicle_efficiency, tier4_vehicle_efficiency_description);
        playerDisplayStatsMap.Add(PlayerDisplayStatsType.tier4_defense_efficiency, tier4_defense_efficiency_description);
    }

    /// <summary>
    /// Returns the translated description for the given stat, or null when the stat was never
    /// registered in the constructor.
    /// </summary>
    public string Get(PlayerDisplayStatsType playerDisplayStatsType)
    {
        return GetTagFromMap(playerDisplayStatsType, playerDisplayStatsMap);
    }

    /// <summary>
    /// Takes the dictionary as a parameter but is only ever called with playerDisplayStatsMap.
    /// </summary>
    private string GetTagFromMap(PlayerDisplayStatsType playerDisplayStatsType, Dictionary<PlayerDisplayStatsType, string> dictionary)
    {
        string tag = null;
        // On a miss, TryGetValue sets tag to null, which sends the method to the null return
        // below.
        dictionary.TryGetValue(playerDisplayStatsType, out tag);

        if (tag != null) {
            // Translation happens at call time, so the same instance gives different text after
            // the language changes.
            return LanguageContext.GetScriptLanguageEntry(tag);
        }

        return null;
    }



}
