/*
 * Turns a shop category into the display text for its description. Each description has a string
 * tag constant, and the constructor fills a per-instance dictionary from category to tag.
 * GetItemCategory looks the category up in that dictionary and hands the tag to
 * LanguageContext.GetScriptLanguageEntry, returning whatever that call gives back. A category with
 * no entry yields null without any LanguageContext call. The tags are also public constants, so
 * other code can read them directly without going through the map.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// Unlike the tag constants, the category lookup needs an instance, because the map is an instance
/// field filled in the constructor. Each new instance builds its own copy of the map.
/// </summary>
public class ItemCategoryDescriptions
{
    //ITEM DESCRIPTIONS
    /// <summary>
    /// Hard currency/shard description
    /// </summary>
    [Translate("These shards are extremely precious and valuable.", false)]
    public const string hardcurrencyDescription = "hard_currency_description";
    /// <summary>
    /// Alliance description
    /// </summary>
    [Translate("These Alliance Credits allow you to use the Alliance Store.", false)]
    public const string allianceCurrencyDescription = "alliance_currency_description";
    /// <summary>
    /// Chest description
    /// </summary>
    [Translate("A chest contain various other items.", false)]
    public const string chestDescription = "chest_description";
    /// <summary>
    /// Combat Boost description
    /// </summary>
    [Translate("Boosts your stats for the stated time.", false)]
    public const string combatBoostDescription = "combat_boost_description";
    /// <summary>
    /// Core Upgrade description
    /// </summary>
    [Translate("Used in structure construction and research.", false)]
    public const string coreUpgradesDescription = "core_upgrades_description";
    /// <summary>
    /// Currency description
    /// </summary>
    [Translate("A crate containing resources.", false)]
    public const string currencyDescription = "currency_description";
    /// <summary>
    /// Currency Boost description
    /// </summary>
    [Translate("Buffs your resource production.", false)]
    public const string currencyBoostsDescription = "currency_boosts_description";
    /// <summary>
    /// Fake Army description
    /// </summary>
    [Translate("Makes your units power appear twice as large when scouted.", false)]
    public const string fakeArmyDescription = "fake_army_description";
    /// <summary>
    /// Gathering buff description
    /// </summary>
    [Translate("Improves your units gathering rate on resource sectors.", false)]
    public const string gatheringBuffsDescription = "gathering_buffs_description";
    /// <summary>
    /// Hero XP Description
    /// </summary>
    [Translate("Adds XP to your Hero.", false)]
    public const string heroXPDescription = "hero_xp_description";
    /// <summary>
    /// Hero XP Boost description
    /// </summary>
    [Translate("Buffs XP earned by your Hero.", false)]
    public const string heroXPBoostsDescription = "hero_xp_boost_description";
    /// <summary>
    /// March Item description
    /// </summary>
    [Translate("Boosts your current selected deployment.", false)]
    public const string marchItemsDescription = "march_items_description";
    /// <summary>
    /// Rename item description
    /// </summary>
    [Translate("Allows you to change the selected name.", false)]
    public const string renameDescription = "rename_description";
    /// <summary>
    /// MOV item description
    /// </summary>
    [Translate("Allows you to build an Outpost on the world map.", false)]
    public const string movDescription = "mov_description";
    /// <summary>
    /// Icon item description
    /// </summary>
    [Translate("Allows you to change the selected icon.", false)]
    public const string iconDescription = "icon_description";
    /// <summary>
    /// Misc item description
    /// </summary>
    [Translate("Allows you to move a structure.", false)]
    public const string miscDescription = "misc_description";
    /// <summary>
    /// Quest item description
    /// </summary>
    [Translate("Refreshes the cooldown on the mission type.", false)]
    public const string questsDescription = "quest_description";
    /// <summary>
    /// Radar item description
    /// </summary>
    [Translate("Prevents your Facility from being scouted.", false)]
    public const string radarDescription = "radar_description";
    /// <summary>
    /// Shield item description
    /// </summary>
    [Translate("Raises a shield around your Facility, preventing incoming attacks.", false)]
    public const string shieldDescription = "shield_description";
    /// <summary>
    /// Speedup item description
    /// </summary>
    [Translate("Boosts the current progress of any timer.", false)]
    public const string speedUpDescription = "speedup_description";
    /// <summary>
    /// Teleport item description
    /// </summary>
    [Translate("Change your Facilities location on the world map.", false)]
    public const string teleportDescription = "teleport_description";
    /// <summary>
    /// VipPoint description
    /// </summary>
    [Translate("Increases your VIP points.", false)]
    public const string vipPointsDescription = "vippoints_description";
    /// <summary>
    /// VipTime description
    /// </summary>
    [Translate("Activates your VIP status.", false)]
    public const string vipTimeDescription = "viptime_description";
    /// <summary>
    /// Recall Item description
    /// </summary>
    [Translate("Recalls an in progress deployment.", false)]
    public const string recallDescription = "recall_description";
    /// <summary>
    /// Highspin Item desciption
    /// </summary>
    [Translate("Unlocks access to the High Roller area of the Gambling Den.", false)]
    public const string highspinDescription = "highspin_description";
    /// <summary>
    /// Reset Item description
    /// </summary>
    [Translate("Resets your spent Hero skill points.", false)]
    public const string resetDescription = "reset_description";

    /// <summary>
    /// Holds category-to-tag pairs. It is private, filled only in the constructor and not changed
    /// afterwards, so lookups see exactly the constructor's entries.
    /// </summary>
    private Dictionary<ShopCategoryType, string> itemCategoryMap = new Dictionary<ShopCategoryType, string>();

    /// <summary>
    /// Adds each of the 26 tag constants exactly once, each under its own category. Dictionary.Add
    /// throws ArgumentException on a key that is already present, so mapping the same category
    /// twice would make construction fail rather than overwrite the first tag.
    /// </summary>
    public ItemCategoryDescriptions()
    {
        itemCategoryMap.Add(ShopCategoryType.Chests, chestDescription);
        itemCategoryMap.Add(ShopCategoryType.CombatBoosts, combatBoostDescription);
        itemCategoryMap.Add(ShopCategoryType.CoreUpgrades, coreUpgradesDescription);
        itemCategoryMap.Add(ShopCategoryType.Currency, currencyDescription);
        itemCategoryMap.Add(ShopCategoryType.CurrencyBoosts, currencyBoostsDescription);
        itemCategoryMap.Add(ShopCategoryType.FakeArmy, fakeArmyDescription);
        itemCategoryMap.Add(ShopCategoryType.GatheringBuffs, gatheringBuffsDescription);
        itemCategoryMap.Add(ShopCategoryType.HeroXp, heroXPDescription);
        itemCategoryMap.Add(ShopCategoryType.HeroXpBoosts, heroXPBoostsDescription);
        itemCategoryMap.Add(ShopCategoryType.MarchItems, marchItemsDescription);
        itemCategoryMap.Add(ShopCategoryType.Misc, miscDescription);
        itemCategoryMap.Add(ShopCategoryType.QuestResets, questsDescription);
        itemCategoryMap.Add(ShopCategoryType.Radar, radarDescription);
        itemCategoryMap.Add(ShopCategoryType.Shields, shieldDescription);
        itemCategoryMap.Add(ShopCategoryType.Speedup, speedUpDescription);
        itemCategoryMap.Add(ShopCategoryType.Teleports, teleportDescription);
        itemCategoryMap.Add(ShopCategoryType.VipPoints, vipPointsDescription);
        itemCategoryMap.Add(ShopCategoryType.VipTime, vipTimeDescription);
        itemCategoryMap.Add(ShopCategoryType.Icon, iconDescription);
        itemCategoryMap.Add(ShopCategoryType.Rename, renameDescription);
        itemCategoryMap.Add(ShopCategoryType.Mov, movDescription);
        itemCategoryMap.Add(ShopCategoryType.Recall, recallDescription);
        itemCategoryMap.Add(ShopCategoryType.Highspin, highspinDescription);
        itemCategoryMap.Add(ShopCategoryType.Reset, resetDescription);
        // The two currency descriptions go under the Display_ categories, not under Currency,
        // which keeps the crate description. Changing this pairing changes which text a currency
        // entry shows.
        itemCategoryMap.Add(ShopCategoryType.Display_Alliance, allianceCurrencyDescription);
        itemCategoryMap.Add(ShopCategoryType.Display_Shards, hardcurrencyDescription);
    }


    /// <summary>
    /// Passes this instance's map to GetTagFromMap. For example, ShopCategoryType.Radar finds the
    /// tag "radar_description", and the LanguageContext entry for that tag is returned. A category
    /// that has no entry in the map returns null.
    /// </summary>
    public string GetItemCategory(ShopCategoryType shopCategoryType)
    {
        return GetTagFromMap(shopCategoryType, itemCategoryMap);
    }

    /// <summary>
    /// Takes the dictionary as a parameter, so the same lookup could serve another category-to-tag
    /// map, though only itemCategoryMap is passed in this class.
    /// </summary>
    private string GetTagFromMap(ShopCategoryType shopCategoryType, Dictionary<ShopCategoryType, string> dictionary)
    {
        // Starts as null so that the null check below has a defined value to test.
        string description = null;
        // The bool that TryGetValue returns is ignored. On a missing key the out value is set to
        // null, the default for string, so the next line's null test is what detects an unmapped
        // category.
        dictionary.TryGetValue(shopCategoryType, out description);
        // The null check stops an unmapped category from reaching GetScriptLanguageEntry.
        // Otherwise the tag is passed in with null as the second argument, and that call's result
        // is returned unchanged.
        return description == null ? null : LanguageContext.GetScriptLanguageEntry(description, null);
    }

}
