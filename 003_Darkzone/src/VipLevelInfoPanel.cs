/*
 * Fills a window with the bonuses of one VIP level. PopulatePanel shows a banner when the player's
 * active level is below the chosen one, then instantiates one row per stat of that level, dropping
 * the stats StripStats removes and relabelling four infantry modifiers, and appends rows for
 * instant-complete time and mission counts. Rows alternate between two background colors and are
 * collected in scrollElements, which OnDisable hands to UnityUtils.ClearGameObjectList.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class VipLevelInfoPanel : WindowPanel
{
    public GameObject reachScrollingElement;
    public GameObject statScrollingElement;
    public Transform scrollView;

    public Text panelHeader;

    public Button closeButton;

    public GameObject mainPanel;
    public GameObject reachBanner;
    public Text reachBannerText;

    [Translate("Reach VIP {0} to unlock the following bonuses!")]
    public const string reachVipInfo = "reach_vip_info";
    [Translate("Reactivate VIP {0} to unlock the following bonuses!")]
    public const string reactivateVipInfo = "reactivate_vip_info";
    [Translate("VIP Level ")]
    public const string vipLevelText = "vip_level";
    [Translate("Instant Complete Research")]
    public const string instantCompleteResearchText = "instant_complete_research";
    [Translate("Instant Complete Structures")]
    public const string instantCompleteStructureText = "instant_complete_structure";
    [Translate("Unlocked")]
    public const string unlockedText = "unlocked";
    [Translate("Daily Missions")]
    public const string dailyMissionsString = "daily_missions";
    [Translate("Alliance Missions")]
    public const string allianceMissionsString = "alliance_missions";

    /// <summary>
    /// Every row created by PopulatePanel, stat rows and custom rows alike; its count also decides
    /// each custom row's color.
    /// </summary>
    protected List<GameObject> scrollElements;

    public VipLevelInfoPanel()
    {
    }

    public void PopulatePanel(int vipLevel)
    {
        panelHeader.text = LanguageContext.GetScriptLanguageEntry(vipLevelText) + vipLevel;

        // A fresh list on each call, so it holds only the rows of this population.
        scrollElements = new List<GameObject>();

        var player = Player.GetCurrentPlayer();

        int playerLevel = player.GetVipLevel();
        int playerLevelDisplay = player.GetDisplayVipLevel();

        // GetVipLevel gives the level whose bonuses apply now and GetDisplayVipLevel the level
        // shown; a display level at or above vipLevel while the active level is below it selects
        // the reactivate text instead of the reach text.
        if (playerLevel < vipLevel)
        {
            reachBanner.SetActive(true);
            if (playerLevelDisplay < vipLevel)
            {
                reachBannerText.text = string.Format(LanguageContext.GetScriptLanguageEntry(reachVipInfo), vipLevel);
            }
            else
            {
                reachBannerText.text = string.Format(LanguageContext.GetScriptLanguageEntry(reactivateVipInfo), vipLevel);
            }
            // With the banner shown, the main panel sits 112 units lower (-232 against -120) and
            // its size offset shrinks by the same 112, leaving room for the banner.
            mainPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(35f, -232f);
            mainPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1130f, -272f);
        }
        else
        {
            reachBanner.SetActive(false);
            mainPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(35f, -120f);
            mainPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1130f, -160f);
        }

        // The list is indexed directly by vipLevel, so vipLevel must be a valid index into it.
        var levelSteps = player.GetVipLevels();

        var stats = StripStats(levelSteps[vipLevel].GetStats());

        for (int i = 0; i < stats.Count; i++)
        {
            GameObject scrollElement = UnityUtils.InstantiateFromPrefab(statScrollingElement, scrollView);
            ScrollElementVip vipElement = scrollElement.GetComponent<ScrollElementVip>();

            scrollElements.Add(scrollElement);

            // Even indices get evenColor, so the first row is always evenColor.
            if (i % 2 == 0)
            {
                scrollElement.GetComponent<Image>().color = TextUtils.evenColor;
            }
            else
            {
                scrollElement.GetComponent<Image>().color = TextUtils.oddColor;
            }

            vipElement.statName.text = LanguageContext.GetServerLanguageEntry(stats[i].Name);


            // The four infantry attack and defense modifiers get their own label and a percentage
            // value and skip the generic handling below.
            if (HandleSpecializedUnits(stats[i], vipElement))
            {
                continue;
            }

            // A positive Value shows as a number, except 1, which reads as Unlocked; zero or less
            // shows the Modifier as a signed percentage instead, so 3 shows as 3 and 1 as
            // Unlocked.
            if (stats[i].Value > 0)
            {
                vipElement.statValue.text = stats[i].Value.ToString();
                if (stats[i].Value == 1)
                {
                    vipElement.statValue.text = LanguageContext.GetScriptLanguageEntry(unlockedText);
                }
            }
            else
            {
                vipElement.statValue.text =
                    CostUtils.DisplayModifierAsSignedPercentage(stats[i].Modifier);
            }
        }

        // The level's InstantFinishSeconds plus the player's VipCompleteBase form one duration
        // used by both the structure and research rows; both rows are left out when the sum is
        // zero or negative.
        if (levelSteps[vipLevel].InstantFinishSeconds + player.VipCompleteBase > 0)
        {
            HandleCustomDisplayField(LanguageContext.GetScriptLanguageEntry(instantCompleteStructureText),
                TimeUtils.GetTimeDurationText(levelSteps[vipLevel].InstantFinishSeconds + player.VipCompleteBase));
            HandleCustomDisplayField(LanguageContext.GetScriptLanguageEntry(instantCompleteResearchText),
                TimeUtils.GetTimeDurationText(levelSteps[vipLevel].InstantFinishSeconds + player.VipCompleteBase));
        }

        if (levelSteps[vipLevel].GetMissionGenerate() != null)
        {
            var missionGenerates = levelSteps[vipLevel].GetMissionGenerate();
            for (int i = 0; i < missionGenerates.Count; ++i)
            {
                // Each mission generate entry becomes one row, labelled as alliance missions when
                // its subtype maps to the Alliance category and as daily missions otherwise.
                string addition = dailyMissionsString;

                if (EnumUtils.GetMissionCategoryType(missionGenerates[i].Subtype) == MissionCategoryType.Alliance)
                {
                    addition = allianceMissionsString;
                }

                HandleCustomDisplayField(LanguageContext.GetScriptLanguageEntry(addition),
                    CostUtils.DisplayUnsignedValue(missionGenerates[i].Quantity));
            }
        }
    }

    /// <summary>
    /// Adds one row with a ready-made name and value after the stat rows. The row is added before
    /// its color is picked, so an odd count means an even index: after four stat rows (indices 0 to
    /// 3) the fifth row makes the count 5 and gets evenColor, continuing the stat loop's
    /// alternation.
    /// </summary>
    private void HandleCustomDisplayField(string statName, string statValue)
    {
        GameObject scrollElement = UnityUtils.InstantiateFromPrefab(statScrollingElement, scrollView);
        ScrollElementVip vipElement = scrollElement.GetComponent<ScrollElementVip>();
        scrollElements.Add(scrollElement);

        if (scrollElements.Count % 2 != 0)
        {
            scrollElement.GetComponent<Image>().color = TextUtils.evenColor;
        }
        else
        {
            scrollElement.GetComponent<Image>().color = TextUtils.oddColor;
        }

        vipElement.statName.text = statName;
        vipElement.statValue.text = statValue;
    }

    /// <summary>
    /// Returns the stats in their original order minus the twelve listed subtypes; any other
    /// subtype, including the infantry modifiers, passes through.
    /// </summary>
    private List<Stat> StripStats(List<Stat> stats)
    {
        List<Stat> result = new List<Stat>();
        foreach (var stat in stats)
        {
            switch (stat.Subtype)
            {
                // Exclude further stat descriptions, they are handled in Specialized Units stats
                case "mech_vehicle_attack_modifier":
                case "mech_antiair_attack_modifier":
                case "mech_antipersonnel_attack_modifier":
                case "prototype_vehicle_attack_modifier":
                case "prototype_air_attack_modifier":
                case "prototype_sniper_attack_modifier":
                case "mech_vehicle_defense_modifier":
                case "mech_antiair_defense_modifier":
                case "mech_antipersonnel_defense_modifier":
                case "prototype_vehicle_defense_modifier":
                case "prototype_air_defense_modifier":
                case "prototype_sniper_defense_modifier":
                    continue;
                default:
                    break;
            }
            result.Add(stat);
        }
        return result;
    }

    /// <summary>
    /// Returns true when the stat was one of the four infantry modifiers and the row is already
    /// filled, false to let the caller fill it.
    /// </summary>
    private bool HandleSpecializedUnits(Stat stat, ScrollElementVip scrollElement)
    {
        switch (stat.Subtype)
        {
            case "mech_infantry_attack_modifier":
                scrollElement.statName.text = LanguageContext.GetScriptLanguageEntry("specialized_unit_research_mech_attack");
                scrollElement.statValue.text = CostUtils.DisplayModifierAsSignedPercentage(stat.Modifier);
                return true;
            case "prototype_infantry_attack_modifier":
                scrollElement.statName.text = LanguageContext.GetScriptLanguageEntry("specialized_unit_research_prototype_attack");
                scrollElement.statValue.text = CostUtils.DisplayModifierAsSignedPercentage(stat.Modifier);
                return true;
            case "mech_infantry_defense_modifier":
                scrollElement.statName.text = LanguageContext.GetScriptLanguageEntry("specialized_unit_research_mech_defense");
                scrollElement.statValue.text = CostUtils.DisplayModifierAsSignedPercentage(stat.Modifier);
                return true;
            case "prototype_infantry_defense_modifier":
                scrollElement.statName.text = LanguageContext.GetScriptLanguageEntry("specialized_unit_research_prototype_defense");
                scrollElement.statValue.text = CostUtils.DisplayModifierAsSignedPercentage(stat.Modifier);
                return true;
        }
        return false;
    }


    public void OnCloseButtonClick()
    {
        ActivityManager.Back();
    }

    public void OnEnable()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    public void OnDisable()
    {
        UnityUtils.ClearGameObjectList(scrollElements);
        closeButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
