/*
 * Builds one localized sentence that describes what a radar level reveals. Each constant is a
 * translation key, and its Translate attribute gives the source text. levelDescriptions maps radar
 * tiers 1 to 8 to the keys unlocked at each tier. GetLevelDescription resolves every key through
 * LanguageContext and joins them into a single sentence. levelHeaders holds eight plain range
 * labels, the same count as the tiers in levelDescriptions.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public static class BuildingLevelDescriptionsSatelliteUplink {
    [Translate("Seconds until arrival", false)] public const string secondsUntilArrival = "radar_seconds_until_arrival";
    [Translate("Estimated total units in march", false)] public const string estimateTotalUnits = "radar_estimate_total_units";
    [Translate("Total units in deployment", false)] public const string accurateTotalUnits = "radar_accurate_total_units";
    [Translate("Hero Present", false)] public const string heroPresent = "radar_hero_present";
    [Translate("Hero Status", false)] public const string heroStatus = "radar_hero_status";
    [Translate("Hero Name", false)] public const string heroName = "radar_hero_name";
    [Translate("Hero Level", false)] public const string heroLevel = "radar_hero_level";
    [Translate("Hero Portrait", false)] public const string heroPortrait = "radar_hero_portrait";
    [Translate("Total power of the deployment", false)] public const string marchPower = "radar_march_power";
    [Translate("Unit type breakdown", false)] public const string unitTypeBreakdown = "radar_unit_type_breakdown";
    [Translate("Radar Defense Bonus", false)] public const string radarDefenseBonus = "radar_radar_defense_bonus";
    [Translate("Full Unit breakdown", false)] public const string fullUnitBreakdown = "radar_full_unit_breakdown";
    [Translate("Combat Related Stats of Player", false)] public const string playerCombatStats = "radar_player_combat_stats";

    [Translate("Radar Level", false)] public const string radarLevelString = "radar_radar_level";
    [Translate("and", false)] public const string andString = "radar_and";

    /// <summary>
    /// Tier keys run from 1 to 8 with no 0. A tier holds one, two or three keys, and that count
    /// decides how GetLevelDescription joins them.
    /// </summary>
    public static Dictionary<int, string[]>  levelDescriptions = new Dictionary<int, string[]>() {
        { 1, new[] { secondsUntilArrival } },
        { 2, new[] { estimateTotalUnits } },
        { 3, new[] { accurateTotalUnits } },
        { 4, new[] { heroPresent } },
        { 5, new[] { heroName, heroLevel, heroPortrait } },
        { 6, new[] { marchPower } },
        { 7, new[] { unitTypeBreakdown, radarDefenseBonus } },
        { 8, new[] { fullUnitBreakdown, playerCombatStats } },

    };

    /// <summary>
    /// These labels are used as written and are not passed through LanguageContext.
    /// </summary>
    public static List<string> levelHeaders = new List<string>() {
        "1-3",
        "4-6",
        "7-9",
        "10-12",
        "13-15",
        "16-18",
        "19-21",
        "22",
    };
    
    /// <summary>
    /// radarLevel must be a key of levelDescriptions. Any other value, such as 0 or 9, makes the
    /// dictionary indexer throw KeyNotFoundException. With the English texts, level 1 yields "Radar
    /// Level 1 - Seconds until arrival." and level 5 yields "Radar Level 5 - Hero Name, Hero Level
    /// and Hero Portrait.".
    /// </summary>
    public static string GetLevelDescription(int radarLevel) {
        string[] txts = levelDescriptions[radarLevel];
        string description = $"{LanguageContext.GetScriptLanguageEntry(radarLevelString, null)} {radarLevel} - ";
        for (int i = 0; i < txts.Length; i++) {
            string entry = txts[i];
            // The last entry closes the sentence with a period. When the tier has more than one
            // entry, that last entry is preceded by " and ", so two keys read "A and B." with no
            // comma.
            if (txts.Length-1 == i) {                
                string final = string.Empty;
                if (txts.Length > 1) {
                    final = $" {LanguageContext.GetScriptLanguageEntry(andString, null)} {LanguageContext.GetScriptLanguageEntry(entry, null)}.";
                }
                else {
                    final = $"{LanguageContext.GetScriptLanguageEntry(entry, null)}.";
                }
                description += final;
            } else {
                // Only the first non-final entry goes in without a leading ", ", so commas appear
                // between entries and never before the first one.
                if (i == 0) {
                    description += $"{LanguageContext.GetScriptLanguageEntry(entry, null)}";
                }
                else {
                    string piece = $", {LanguageContext.GetScriptLanguageEntry(entry, null)}";
                    description += piece;
                }                
            }
        }
        return description;
    }
}
