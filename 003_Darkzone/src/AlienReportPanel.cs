/*
 * Shows a report on a hostile world location. OnEnable reads the Location stored by
 * setLocationData, so that call must come first. It then fills a header with name, level and
 * health percent, picks icons and a synopsis from the subtype, lists each enemy unit with summed
 * strength and troop count, and fills two loot lists. Win loot merges items and units from hero
 * and random rewards, one row per subtype. Destruction loot adds the fixed reward and annihilation
 * caches with their chance. The attack button hands the location to the world selection panel.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;

public class AlienReportPanel : WindowPanel
{
    public Text panelHeader;
    public Text nameAndLevelHeaderText;
    public Text locationDescription;
    public Text enemyStrengthText;
    public Text totalTroopsText;
    public Text enemyStrengthValue;
    public Text totalTroopsValue;
    public Sprite alienHeaderBackground;
    public Sprite blackOpsHeaderBackground;
    public Sprite crashedDropshipHeaderBackground;
    public Image largeBackgroundImage;
    public Image backgroundImage;
    public Image iconImage;

    public Transform scrollview;
    public GameObject unitElement;

    public GameObject rewardItemPrefab;
    public Transform winBattleLootScrollview;
    public Transform destroyLocationLootScrollview;
    /// <summary>
    /// Holds the reward rows of both loot lists, so OnEnable can destroy them together before it
    /// rebuilds either list.
    /// </summary>
    public List<GameObject> rewardScrollingElements;
    public Button attackButton;
    /// <summary>
    /// Unit rows spawned in OnEnable; they are destroyed on both enable and disable, so reopening
    /// the panel never doubles the rows.
    /// </summary>
    List<GameObject> spawnedObjects = new List<GameObject>();

    [Translate("Total Units: ")]
    private static readonly String totalTroopsString = "alien_report_total_troops";

    [Translate("Enemy Strength: ")]
    private static readonly String enemyStrengthString = "alien_report_enemy_strength";

    [Translate("If we can neutralize any remaining crew we may be able to salvage various technology or components from the UFO's remains!")]
    private static readonly String crashedUfoSynopsis = "alien_report_crashed_ufo_synopsis";

    [Translate("If we can send a strike team to this sector to liberate the area and salvage various technology from the Aliens invaders!")]
    private static readonly String invadedCitySynopsis = "alien_report_invaded_city_synopsis";

    [Translate("This is a heavily fortified Alien position, we'll need to mobilize our strongest units to neutralize this sector.")]
    private static readonly String bastionSynopsis = "alien_report_bastion_synopsis";

    [Translate("These Black Ops squads are all that's left of the government which failed us. We need to defeat them and take their recon data.")]
    private static readonly String blackOpsSynopsis = "black_ops_synopsis";

    [Translate("Aliens have swarmed this dropship wreck! If we take them out quickly we may be able to rescue some troops.")]
    private static readonly String crashedDropshipSynopsis = "crashed_dropship_synopsis";

    [Translate("Covert Testing Stations have appeared in the wilderness! We need to raid them and use their secrets to fortify our own Facilities!")]
    private static readonly String covertTestingStationSynopsis = "covert_testing_station_synopsis";

    /// <summary>
    /// Null until setLocationData runs, and OnEnable dereferences it without a check.
    /// </summary>
    Location locationData;
    /// <summary>
    /// Summed strength of the listed units; reset to zero on each enable before it is accumulated.
    /// </summary>
    private long totalAlienPower;

    void OnEnable()
    {
        UnityUtils.ClearGameObjectList(spawnedObjects);
        // Builds a header like "Name | Level <b>5</b> | Health <b>42%</b>", where the level and
        // the percent are wrapped in highlight colour tags and the percent comes from
        // GetHealthValueFromLocation.
        nameAndLevelHeaderText.text = LanguageContext.GetServerLanguageEntry(locationData.Name) + " | "
            + LanguageContext.GetScriptLanguageEntry("level_generic_text") + " <b>" + TextUtils.AddColorTags(locationData.Level.ToString(), TextUtils.highlightedHex) + "</b> | "
            + LanguageContext.GetScriptLanguageEntry("health_generic_text") + " <b>" + TextUtils.AddColorTags(GetHealthValueFromLocation(locationData) + "%", TextUtils.highlightedHex) + "</b>";

        MarchResources march = ResourceManager.GetMarchResources();
        // The base type picks the icon, the small background and the large header art; any type
        // other than the first three falls to the last branch, which reuses the black ops
        // backgrounds.
        WorldLocationBaseType locationType = EnumUtils.GetWorldLocationBaseType(locationData.Subtype);
        if (locationType == WorldLocationBaseType.Aliens)
        {
            iconImage.sprite = march.iconAlien;
            // Levels below 9 use iconAlienBackground. The max level 9 uses the Max variant, as the
            // world map shows its max-level alien indicator from level 9.
            if (locationData.Level < 9)
            {
                backgroundImage.sprite = march.iconAlienBackground;
                backgroundImage.material = null;
            }
            else
            {
                backgroundImage.sprite = march.iconAlienBackgroundMax;
                backgroundImage.material = null;
            }

            largeBackgroundImage.sprite = alienHeaderBackground;
        }
        else if (locationType == WorldLocationBaseType.BlackOpsSector)
        {
            iconImage.sprite = march.iconBlackOps;
            backgroundImage.sprite = march.iconBlackOpsBackground;
            backgroundImage.material = null;
            largeBackgroundImage.sprite = blackOpsHeaderBackground;
        }
        else if (locationType == WorldLocationBaseType.CrashedDropship)
        {
            iconImage.sprite = march.iconCrashedDropship;
            backgroundImage.sprite = march.iconCrashedDropshipBackground;
            backgroundImage.material = null;
            largeBackgroundImage.sprite = crashedDropshipHeaderBackground;
        }
        else
        {
            iconImage.sprite = march.iconCovertTestingStationCropped;
            backgroundImage.sprite = march.iconBlackOpsBackground;
            backgroundImage.material = null;
            largeBackgroundImage.sprite = blackOpsHeaderBackground;
        }

        // The subtype substring checks run before the base type checks, so invasion subtypes get
        // their own synopsis whatever their base type; if nothing matches, locationDescription
        // keeps the text it already had.
        if (locationData.Subtype.Contains("invasion_ufo_landing_site"))
        {
            locationDescription.text = LanguageContext.GetScriptLanguageEntry(crashedUfoSynopsis);
        }
        else if (locationData.Subtype.Contains("invasion_invaded_city"))
        {
            locationDescription.text = LanguageContext.GetScriptLanguageEntry(invadedCitySynopsis);
        }
        else if (locationData.Subtype.Contains("invasion_bastion"))
        {
            locationDescription.text = LanguageContext.GetScriptLanguageEntry(bastionSynopsis);
        }
        else if (locationType == WorldLocationBaseType.BlackOpsSector)
        {
            locationDescription.text = LanguageContext.GetScriptLanguageEntry(blackOpsSynopsis);
        }
        else if (locationType == WorldLocationBaseType.CrashedDropship)
        {
            locationDescription.text = LanguageContext.GetScriptLanguageEntry(crashedDropshipSynopsis);
        }
        else if (locationType == WorldLocationBaseType.CovertTestingStation)
        {
            locationDescription.text = LanguageContext.GetScriptLanguageEntry(covertTestingStationSynopsis);
        }

        // For example, 20 units of power 150 and 5 units of power 400 give strength 3000 + 2000 =
        // 5000 and a troop count of 25.
        totalAlienPower = 0;
        long totalTroops = 0;
        for (int i = 0; i < locationData.units.Count; i++)
        {
            long power = locationData.units[i].Quantity * locationData.units[i].Power;
            totalAlienPower += power;
            totalTroops += locationData.units[i].Quantity;
            GameObject item = GameObject.Instantiate(unitElement);
            // SetParent keeps world scale by default, so the local scale can drift under a scaled
            // scroll view; resetting it to one shows the row at its prefab size.
            item.transform.SetParent(scrollview);
            item.transform.localScale = Vector3.one;
            spawnedObjects.Add(item);
            AlienReportUnitComponent unitComponent = item.GetComponent<AlienReportUnitComponent>();
            unitComponent.Init(locationData.units[i]);

        }

        enemyStrengthText.text = LanguageContext.GetScriptLanguageEntry(enemyStrengthString);
        enemyStrengthValue.text = TextUtils.DisplayShortenedValue(totalAlienPower);
        totalTroopsText.text = LanguageContext.GetScriptLanguageEntry(totalTroopsString);
        totalTroopsValue.text = TextUtils.DisplayShortenedValue(totalTroops);

        // The list is cleared only here, before both populate calls append to it, so the two loot
        // lists are always rebuilt together.
        UnityUtils.ClearGameObjectList(rewardScrollingElements);
        PopulateEveryWinLoot();
        PopulateLocationDetructionLoot();
    }

    public void setLocationData(Location locationData)
    {
        this.locationData = locationData;
    }

    /// <summary>
    /// Fixed reward entries come first, in the order caches, currencies, items, units, and carry no
    /// chance; then every cache in each annihilate reward gets a row with that reward's Chance.
    /// Only caches are read from annihilateRewards.
    /// </summary>
    private void PopulateLocationDetructionLoot()
    {
        Reward reward = locationData.Reward.GetInstance();
        List<GameData> data = new List<GameData>();
        // The identity lambda only upcasts each typed list to GameData, so the four lists can
        // share one loop.
        data.AddRange(reward.GetCaches().ConvertAll<GameData>(x =>
        {
            return x;
        }));
        data.AddRange(reward.GetCurrencies().ConvertAll<GameData>(x =>
        {
            return x;
        }));
        data.AddRange(reward.GetItems().ConvertAll<GameData>(x =>
        {
            return x;
        }));
        data.AddRange(reward.GetUnits().ConvertAll<GameData>(x =>
        {
            return x;
        }));

        foreach (GameData item in data)
        {
            AddRewardElement(item, destroyLocationLootScrollview);
        }

        foreach (RandomReward random in locationData.annihilateRewards)
        {
            foreach (Cache item in random.Reward.GetCaches())
            {
                AddRewardElement(item, destroyLocationLootScrollview, random.Chance);
            }
        }
    }

    /// <summary>
    /// Each spawned row is recorded in rewardScrollingElements so the next OnEnable can destroy it.
    /// </summary>
    private void AddRewardElement(GameData rewardObject, Transform scrollview)
    {
        GameObject spawned = UnityUtils.InstantiateFromPrefab(rewardItemPrefab, scrollview);
        LocationRewardPanel panel = spawned.GetComponent<LocationRewardPanel>();
        panel.Init(rewardObject);
        rewardScrollingElements.Add(spawned);
    }

    /// <summary>
    /// Same as the overload above, but it forwards a chance to the row's Init.
    /// </summary>
    private void AddRewardElement(GameData rewardObject, Transform scrollview, double chance)
    {
        GameObject spawned = UnityUtils.InstantiateFromPrefab(rewardItemPrefab, scrollview);
        LocationRewardPanel panel = spawned.GetComponent<LocationRewardPanel>();
        panel.Init(rewardObject, false, chance);
        rewardScrollingElements.Add(spawned);
    }

    /// <summary>
    /// Only items and units are read from hero and random rewards; their caches and currencies do
    /// not appear in the win list.
    /// </summary>
    private void PopulateEveryWinLoot()
    {
        List<GameData> data = new List<GameData>();
        foreach (RandomReward reward in locationData.heroRewards)
        {
            data.AddRange(reward.Reward.GetItems().ConvertAll<GameData>(x =>
            {
                return x;
            }));
            data.AddRange(reward.Reward.GetUnits().ConvertAll<GameData>(x =>
            {
                return x;
            }));
        }

        foreach (RandomReward reward in locationData.randomRewards)
        {
            data.AddRange(reward.Reward.GetItems().ConvertAll<GameData>(x =>
            {
                return x;
            }));

            data.AddRange(reward.Reward.GetUnits().ConvertAll<GameData>(x =>
            {
                return x;
            }));
        }

        // Keeps the first entry for each Subtype. A hero reward entry therefore wins over a random
        // reward entry with the same subtype, and the quantities of duplicates are not added
        // together.
        List<GameData> addedData = new List<GameData>();

        foreach (GameData loopData in data)
        {
            int containIndex = addedData.FindIndex((GameData d) => {
                return d.Subtype.Equals(loopData.Subtype);
            });

            if(containIndex == -1)
            {
                addedData.Add(loopData);
            }
        }

        foreach (GameData item in addedData)
        {
            AddRewardElement(item, winBattleLootScrollview);
        }
    }

    /// <summary>
    /// Gives current unit health as a percent of the full health defined by the location's mold.
    /// For example, 250 of 1000 gives 25. 3 of 1000 gives 0.3, which truncates to 0 and is raised
    /// to 1. It returns 0 when there is no mold, the mold has no units, or the full health sums to
    /// 0.
    /// </summary>
    public static long GetHealthValueFromLocation(Location location)
    {
        long totalHealth = 0;
        for (int i = 0; i < location.units.Count; i++)
        {
            totalHealth += location.units[i].GetTotalHealthByQuantity();
        }

        LocationMold mold = MoldManager.Get().GetMold<LocationMold>(location.Subtype);

        long maxHealth = 0;
        if (mold != null && mold.units != null)
        {
            for (int i = 0; i < mold.units.Length; i++)
            {
                maxHealth += mold.units[i].GetTotalHealthByQuantity();
            }
        }

        if (maxHealth > 0)
        {
            // The float cast avoids integer division, which would give 0 for any value below full
            // health.
            long healthValue = (long)(((float)totalHealth / maxHealth) * 100f);
            if (healthValue == 0)
            {
                healthValue = 1;
            }

            return healthValue;
        }

        return 0;
    }

    /// <summary>
    /// Only unit rows are destroyed here; reward rows stay until the next enable.
    /// </summary>
    void OnDisable()
    {
        UnityUtils.ClearGameObjectList(spawnedObjects);
    }

    public void OnAttackButtonClick()
    {
        WorldSelectionController.GetSelectionController().GetWorldSelectionPanel().ConfirmAttackNpc(locationData);
    }

    public void OnCloseButtonClick()
    {
        ActivityManager.Close();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
