/*
 * Fills a scrollable player profile panel from a Player object. Init hands the target to the
 * inherited DoInit, sizes the panel and chooses one of four button sets by relationship. It then
 * fills the header, HQ, VIP, rank, hero, alliance, region, event-tier and outpost widgets, and
 * rebuilds the stat lists last. The private Init* helpers and ResizePanels read the inherited
 * targetPlayer and profileType fields rather than Init's parameters, so Init calls them only after
 * DoInit. Stat rows are spawned from prefabs into four containers and recorded in scrollElements,
 * which is cleared at the start of each rebuild. Self and Ally profiles unlock the facility and
 * alliance stats, hero details and the lower layout offsets; click handlers lead to map
 * navigation, the title details modal or back through the activity stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays all stats related to a given player
/// </summary>
public class PlayerProfileExpanded : PlayerProfileBase
{
    // Header section
    public Text titleName;
    public Image titleIcon;

    public Button titleButton;

    /// <summary>
    /// HandleTitleInfo sets its left padding to 10 when a title is shown and to 50 when it is not.
    /// </summary>
    public HorizontalLayoutGroup nameHeaderContainerLayout;
    /// <summary>
    /// Holds the home city's coordinates as "X,Y". It is hidden for profiles that are neither Ally
    /// nor Self, and for the viewer's own profile when no realm id is set.
    /// </summary>
    public Text baseCoords;
    /// <summary>
    /// Shown only in the City or Map HUD states, for Ally or Self profiles whose realm id matches
    /// the viewer's. Its active state also picks the lower layout offsets in InitHero.
    /// </summary>
    public Button goToButton;
    /// <summary>
    /// Gets onlineSprite or offlineSprite from the target's Online flag on every Init.
    /// </summary>
    public Image onlineIndicator;
    public Sprite onlineSprite;
    public Sprite offlineSprite;

    // Player Display
    public Text playerName;
    /// <summary>
    /// Holds NetworkPower when it is positive, otherwise the locally held Power, both passed
    /// through CostUtils.LargeValueFormat.
    /// </summary>
    public Text powerValue;
    /// <summary>
    /// Switches between the "leaderboard_hq_level" and "leaderboard_no_hq" entries, depending on
    /// whether the home city has a Headquarters structure.
    /// </summary>
    public Text hqLevelLabel;
    public Text hqLevelValue;
    /// <summary>
    /// Holds the display VIP level in orange at size 56 when VIP is active, and the inactive text
    /// in secondary color at size 40 when it is not.
    /// </summary>
    public Text vipLevel;

    // Leaderboard rank
    public GameObject leaderboardRankContainer;
    /// <summary>
    /// Holds the one-based rank; the container above it is hidden when the player has no list
    /// position.
    /// </summary>
    public Text leaderboardRank;

    // Combat wins
    public Text totalCombatWins;

    // Hero info
    public GameObject heroNameContainer;
    /// <summary>
    /// Holds the hero's name, or the unknown text when the target has no hero.
    /// </summary>
    public Text heroName;
    /// <summary>
    /// Switches between the "Hero Name:" and "Hero Status:" labels, depending on whether a hero
    /// exists.
    /// </summary>
    public Text heroNameLabel;

    // Alliance component
    public GameObject allianceContainer;
    /// <summary>
    /// Holds the alliance tag in parentheses, tinted with the same color as the alliance name.
    /// </summary>
    public Text allianceTag;
    public Text allianceName;
    public Text allianceRank;
    public Image allianceEmblem;

    // Region component
    public Text regionName;
    /// <summary>
    /// Its parent object is toggled rather than the text itself, so the whole home-region row
    /// appears only when the current realm differs from the home realm.
    /// </summary>
    public Text homeRegionName;
    /// <summary>
    /// Set from the hero's icon index, or the player's HeroIcon when there is no usable hero icon.
    /// </summary>
    public Image heroAvatar;
    /// <summary>
    /// Visible only for Ally and Self profiles.
    /// </summary>
    public GameObject allianceIndicator;
    /// <summary>
    /// These five texts show the challenge tier counters from entry through platinum, in shortened
    /// form.
    /// </summary>
    public Text recruitEventValue;
    public Text bronzeEventValue;
    public Text silverEventValue;
    public Text goldEventValue;
    public Text platinumEventValue;

    // Outpost component
    public GameObject outpostContainer;
    /// <summary>
    /// A fixed set of slots. Outposts beyond the array length get no slot, although outpostValue
    /// still shows the full count.
    /// </summary>
    public PlayerProfileOutpostComponent[] outpostComponents;
    /// <summary>
    /// Holds the total number of the target's cities for which IsOutpost is true.
    /// </summary>
    public Text outpostValue;

    // Statistic panels
    public Transform combatInfoContainer;
    public Transform heroInfoContainer;
    public Transform facilityInfoContainer;
    public Transform allianceInfoContainer;

    /// <summary>
    /// Each instance must carry a PlayerProfileStatComponent, because AddElement reads it straight
    /// after instantiation.
    /// </summary>
    public GameObject statPrefab;
    /// <summary>
    /// Each instance must carry a PlayerProfileHeroCapturedComponent for AddHeroElement.
    /// </summary>
    public GameObject heroPrefab;

    /// <summary>
    /// UpdateButtonSets hides all four button containers and then shows at most one. A Self profile
    /// matches no case, so it shows none.
    /// </summary>
    public GameObject allyButtonContainer;
    public GameObject enemyButtonContainer;
    public GameObject neutralCanInviteButtonContainer;
    public GameObject neutralCannotInviteButtonContainer;

    /// <summary>
    /// Visible only when the activity stack holds more than one activity, so there is something to
    /// go back to.
    /// </summary>
    public Button backButton;
    public ScrollRect scrollingPanel;
    /// <summary>
    /// Hidden for Self profiles, where the main panel uses the tall height instead.
    /// </summary>
    public GameObject footerPanel;
    /// <summary>
    /// ResizePanels writes only the y component of its sizeDelta and keeps the current x.
    /// </summary>
    public RectTransform mainPanelTransform;
    /// <summary>
    /// Passed to the outpost slots for profiles that are neither Ally nor Self; other profiles pass
    /// null.
    /// </summary>
    public Material enemyUIMaterial;

    /// <summary>
    /// Used as the main panel's sizeDelta.y: smallMainPanel when the footer is shown, tallMainPanel
    /// for Self profiles without a footer.
    /// </summary>
    private const int smallMainPanel = -295;
    private const int tallMainPanel = -170;

    /// <summary>
    /// Every stat and hero row created by AddElement and AddHeroElement is recorded here, so the
    /// next PopulateStatPanels can clear them.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();
    /// <summary>
    /// Anchored positions for the block button. InitHero uses High for non-allied profiles, Low
    /// when the go-to button is active, and Med otherwise.
    /// </summary>
    private Vector2 blockedButtonLowPosition = new Vector2(35f, -455f);
    private Vector2 blockedButtonHighPosition = new Vector2(35f, -290f);
    private Vector2 blockedButtonMedPosition = new Vector2(35f, -365f);

    /// <summary>
    /// Y positions for the max-players and already-blocked lite panels. They are chosen in step
    /// with the block button's High, Low and Med positions.
    /// </summary>
    float litePanelLowYPosition = 345;
    float litePanelHighYPosition = 500;
    float litePanelMedYPosition = 425;

    /// <summary>
    /// Each constant below is a script language key looked up through
    /// LanguageContext.GetScriptLanguageEntry, and the attribute beside it holds the matching
    /// English text.
    /// </summary>
    [Translate("Alien Sectors Defeated", false)]
    public const string alienSectorsDefeated = "player_profile_alien_sectors_defeated";
    [Translate("Total Units Produced", false)]
    public const string unitsProduced = "player_profile_total_units_produced";
    [Translate("Total Defenses Produced", false)]
    public const string defensesProduced = "player_profile_total_defenses_produced";
    [Translate("Hero Level", false)]
    public const string heroLevelText = "player_profile_hero_level";
    [Translate("Total Units in Facility", false)]
    public const string totalUnitsInFacility = "player_profile_total_units_in_facility";
    [Translate("Total Defenses in Facility", false)]
    public const string totalDefensesInFacility = "player_profile_total_defenses_in_facility";
    [Translate("Hero Name:", false)]
    public const string heroNameLabelText = "player_profile_hero_name_label";
    [Translate("Hero Status:", false)]
    public const string heroStatusLabelText = "player_profile_hero_status_label";
    [Translate("Heroes Captured", false)]
    public const string heroesCaptured = "player_profile_heroes_captured";
    [Translate("PVP Units Defeated", false)]
    public const string pvpUnitsDefeated = "player_pvp_units_defeated";
    [Translate("Gear Crafted", false)]
    public const string gearCrafted = "player_gear_crafted";
    [Translate("Gear Upgraded", false)]
    public const string gearUpgraded = "player_gear_upgraded";

    /// <summary>
    /// 16 subtypes, tiers 1 to 4 for each of four unit kinds. Only home-city units with exactly
    /// these Subtype strings count toward the "Total Units in Facility" row.
    /// </summary>
    private static string[] unitSubtypes = new string[]
    {
        "tier_1_light_infantry", "tier_2_light_infantry",
        "tier_3_light_infantry", "tier_4_light_infantry",
        "tier_1_heavy_infantry", "tier_2_heavy_infantry",
        "tier_3_heavy_infantry", "tier_4_heavy_infantry",
        "tier_1_ground_vehicle", "tier_2_ground_vehicle",
        "tier_3_ground_vehicle", "tier_4_ground_vehicle",
        "tier_1_air_vehicle",    "tier_2_air_vehicle",
        "tier_3_air_vehicle",    "tier_4_air_vehicle",
    };

    /// <summary>
    /// 17 subtypes: one tier 0 entry plus tiers 1 to 4 for each of four defense kinds. They are
    /// summed in the same way for the "Total Defenses in Facility" row.
    /// </summary>
    private static string[] defenseSubtypes = new string[]
    {
        "tier_0_defense",          "tier_1_basic_defense",     "tier_2_basic_defense",
        "tier_3_basic_defense",    "tier_4_basic_defense",     "tier_1_advanced_defense",
        "tier_2_advanced_defense", "tier_3_advanced_defense",  "tier_4_advanced_defense",
        "tier_1_experimental_defense", "tier_2_experimental_defense", "tier_3_experimental_defense",
        "tier_4_experimental_defense", "tier_1_air_defense", "tier_2_air_defense",
        "tier_3_air_defense",      "tier_4_air_defense",
    };

    /// <summary>
    /// Unity Awake method
    /// </summary>
    public void Awake()
    {
        // Base setup runs first. The listeners are attached here rather than in Init, so repeated
        // Init calls on the same panel do not attach duplicate handlers.
        OnAwake();
        goToButton.onClick.AddListener(OnGoToClick);
        backButton.onClick.AddListener(OnBackButton);
        titleButton.onClick.AddListener(OnTitleDetails);
    }

    /// <summary>
    /// Unity OnEnable Method
    /// </summary>
    public void OnEnable()
    {
        // Started on every enable, so the scroll view returns to its start each time the panel is
        // shown, not only on first use.
        StartCoroutine(SnapScrollRect());

        // With one activity there is nothing to go back to; for example, a profile opened over
        // another activity gives a count of 2, and the back button appears.
        bool hasMultipleActivitiesInStack = ActivityManager.GetActivityManager().GetActivity().Count() > 1;
        backButton.gameObject.SetActive(hasMultipleActivitiesInStack);
    }

    /// <summary>
    /// Initialize the panel components with the target player's information
    /// </summary>
    public void Init(Player targetPlayer, PlayerProfileType profileType)
    {
        // Must run before everything below. ResizePanels and the Init* helpers read the
        // targetPlayer and profileType fields that the base class holds, not these parameters.
        DoInit(targetPlayer, profileType);
        ResizePanels();

        // Init buttons. Should be done first in case dependent components check if buttons are active.
        UpdateButtonSets(targetPlayer, profileType);

        // Populate header
        playerName.text = targetPlayer.Name;
        // A NetworkPower of zero or less falls back to Power. For example, NetworkPower 0 and
        // Power 12345 show the formatted 12345.
        if (targetPlayer.NetworkPower <= 0)
        {
            powerValue.text = CostUtils.LargeValueFormat(targetPlayer.Power);
        }
        else // target player is not our own
        {
            powerValue.text = CostUtils.LargeValueFormat(targetPlayer.NetworkPower);
        }
        // The indicator only shows the Online flag as it stands at Init; it is not refreshed while
        // the panel stays open.
        onlineIndicator.sprite = targetPlayer.Online ? onlineSprite : offlineSprite;

        InitHQ();
        InitVIP();
        InitLeaderboardRank();

        //All combat victories
        long totalCombatVictories = targetPlayer.GetCounterQuantity("player_combat_victories") + targetPlayer.GetCounterQuantity("npc_combat_victories");
        totalCombatWins.text = CostUtils.LargeValueFormat(totalCombatVictories);

        InitHero();
        InitAlliance();
        InitRegion();

        // Each tier counter is shown through TextUtils.DisplayShortenedValue, unlike the combat
        // totals, which use CostUtils.LargeValueFormat.
        recruitEventValue.text = TextUtils.DisplayShortenedValue(targetPlayer.GetCounterQuantity("challenge_earn_entry_tier"));
        bronzeEventValue.text = TextUtils.DisplayShortenedValue(targetPlayer.GetCounterQuantity("challenge_earn_bronze_tier"));
        silverEventValue.text = TextUtils.DisplayShortenedValue(targetPlayer.GetCounterQuantity("challenge_earn_silver_tier"));
        goldEventValue.text = TextUtils.DisplayShortenedValue(targetPlayer.GetCounterQuantity("challenge_earn_gold_tier"));
        platinumEventValue.text = TextUtils.DisplayShortenedValue(targetPlayer.GetCounterQuantity("challenge_earn_platinum_tier"));

        InitOutposts();

        // Populate stats panels
        PopulateStatPanels(targetPlayer, profileType);

        // Both base-class handlers are keyed on the target's UniqueId rather than the Player
        // object.
        HandleBlockedPlayer(targetPlayer.UniqueId);
        HandleSendMessageButton(targetPlayer.UniqueId);

        // Runs last because it also compares the target with the current player to decide whether
        // the title edit button appears.
        HandleTitleInfo(targetPlayer);
    }

    private void InitHQ()
    {
        // Relies on GetHome returning a city; only a missing Headquarters structure is handled, by
        // showing the no-HQ label and hiding the level value.
        Structure headquarters = targetPlayer.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        if (headquarters != null)
        {
            hqLevelLabel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_hq_level");
            hqLevelValue.gameObject.SetActive(true);
            hqLevelValue.text = headquarters.Level.ToString();
        }
        else
        {
            hqLevelLabel.text = LanguageContext.GetScriptLanguageEntry("leaderboard_no_hq");
            hqLevelValue.gameObject.SetActive(false);
        }
    }

    private void InitVIP()
    {
        // Either the raw _vip_active flag or IsVipActive is enough to show the level as active.
        if (targetPlayer._vip_active || targetPlayer.IsVipActive())
        {
            vipLevel.text = (targetPlayer.GetDisplayVipLevel()).ToString();
            vipLevel.color = TextUtils.orangeColor;
            vipLevel.fontSize = 56;
        }
        else
        {
            vipLevel.text = LanguageContext.GetScriptLanguageEntry("inactive_text");
            vipLevel.color = TextUtils.secondary1Color;
            vipLevel.fontSize = 40;
        }
    }

    private void InitLeaderboardRank()
    {
        // A list position of -1 means the player has no rank, and the container is hidden.
        // Positions are zero-based, so position 0 is shown as "1".
        if (targetPlayer._toplist_position != -1)
        {
            leaderboardRank.text = (targetPlayer._toplist_position + 1).ToString();
            leaderboardRankContainer.SetActive(true);
        }
        else
        {
            leaderboardRankContainer.SetActive(false);
        }
    }

    private void InitHero()
    {
        // The block button's rect is taken once here, because both branches below move it.
        RectTransform blockedButtonRectTransform = blockButton.gameObject.GetComponent<RectTransform>();

        // Enemy and both neutral types, along with any other type that is neither Ally nor Self,
        // take this branch and lose the hero name, go-to button, coordinates and alliance
        // indicator.
        if (profileType != PlayerProfileType.Ally && profileType != PlayerProfileType.Self)
        {
            heroNameContainer.SetActive(false);
            goToButton.gameObject.SetActive(false);
            baseCoords.gameObject.SetActive(false);
            allianceIndicator.SetActive(false);
            // With those header elements hidden, the block button and lite panels move to their
            // High positions.
            blockedButtonRectTransform.anchoredPosition = blockedButtonHighPosition;
            maxPlayersLitePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(maxPlayersLitePanel.GetComponent<RectTransform>().anchoredPosition.x, litePanelHighYPosition);
            alreadyBlockedLitePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(alreadyBlockedLitePanel.GetComponent<RectTransform>().anchoredPosition.x, litePanelHighYPosition);
        }
        else
        {
            allianceIndicator.SetActive(true);   
            heroNameContainer.SetActive(true);
            Hero targetHero = targetPlayer.GetHero();
            // When GetHero is null, the label switches to the status wording and the value becomes
            // the unknown text.
            heroNameLabel.text = targetHero != null ? LanguageContext.GetScriptLanguageEntry(heroNameLabelText) : LanguageContext.GetScriptLanguageEntry(heroStatusLabelText);
            heroName.text = targetHero != null ? targetPlayer.GetHero().Name : LanguageContext.GetScriptLanguageEntry("unknown_text");

            // Outside the City and Map HUD states, the go-to button is always hidden. Inside them,
            // it appears only when the viewer and the target share a realm id.
            if (HudStateManager.GetHudState() == HudState.City || HudStateManager.GetHudState() == HudState.Map)
            {
                goToButton.gameObject.SetActive(MeltaTro.Data.Player.GetCurrentPlayer().realmUID.GetUniqueId() == targetPlayer.realmUID.GetUniqueId());
            }
            else
            { 
                goToButton.gameObject.SetActive(false);
            }

            // The viewer's own profile with no realm id has no location to show, so both the
            // coordinates and the go-to button are hidden, overriding the check above.
            if (targetPlayer.UniqueId == MeltaTro.Data.Player.GetCurrentPlayer().UniqueId && !targetPlayer.realmUID.HasUniqueId())
            {
                baseCoords.gameObject.SetActive(false);
                goToButton.gameObject.SetActive(false);
            }
            else
            {
                baseCoords.gameObject.SetActive(true);
                City home = targetPlayer.GetHome();
                // Coordinates are joined with a comma and no space; for example, X 120 and Y 45
                // give "120,45".
                baseCoords.text = home.X + "," + home.Y;
            }

            if (goToButton.gameObject.activeSelf)  // If this button is active, then we're already inside our realm so we can safely move things into a different position
            {
                blockedButtonRectTransform.anchoredPosition = blockedButtonLowPosition;
                maxPlayersLitePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(maxPlayersLitePanel.GetComponent<RectTransform>().anchoredPosition.x, litePanelLowYPosition);
                alreadyBlockedLitePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(alreadyBlockedLitePanel.GetComponent<RectTransform>().anchoredPosition.x, litePanelLowYPosition);
            }
            else // This means that it's a remote realm, which means we need to keep this button set at its default for layout purposes
            {
                // This branch also covers the viewer's own profile without a realm id, since the
                // go-to button was just hidden there.
                blockedButtonRectTransform.anchoredPosition = blockedButtonMedPosition;
                maxPlayersLitePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(maxPlayersLitePanel.GetComponent<RectTransform>().anchoredPosition.x, litePanelMedYPosition);
                alreadyBlockedLitePanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(alreadyBlockedLitePanel.GetComponent<RectTransform>().anchoredPosition.x, litePanelMedYPosition);
            }
        }

        // The hero's Icon is used when a hero exists and its icon is zero or more. Otherwise
        // HeroIcon is used if positive, and 0 if not; for example, no hero and HeroIcon 3 give 3,
        // while HeroIcon -1 gives 0. The index is then cast to HeroAvatarType.
        int avatarIndex = -1;
        if (targetPlayer.GetHero() != null && targetPlayer.GetHero().Icon >= 0)
        {
            avatarIndex = targetPlayer.GetHero().Icon;
        }
        else  // Firestore only
        {
            avatarIndex = targetPlayer.HeroIcon > 0 ? targetPlayer.HeroIcon : 0;
        }
        heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)avatarIndex));
    }

    private void InitAlliance()
    {
        // The container follows HasAlliance. Without an alliance, the fields below are left as
        // they were and stay out of view.
        allianceContainer.SetActive(targetPlayer.HasAlliance());
        if (targetPlayer.HasAlliance())
        {
            // The color depends on both the viewer and the target's alliance tag, so the same
            // player can be tinted differently for different viewers.
            Color color = AllianceUtils.AllianceColor(MeltaTro.Data.Player.GetCurrentPlayer(), targetPlayer.NetworkAlliance.Tag);
            allianceTag.text = "(" + targetPlayer.NetworkAlliance.Tag + ")";
            allianceTag.color = color;

            allianceName.text = targetPlayer.NetworkAlliance.Name;
            allianceName.color = color;

            // The rank label comes from the AllianceRank subtype, not from a fixed list of rank
            // names.
            allianceRank.text = MeltaTro.Localization.LanguageContextHelper.GetAllianceRankNameFromMold(targetPlayer.AllianceRank.Subtype);
            allianceEmblem.sprite = ResourceManager.GetAllianceEmblemResource(targetPlayer.NetworkAlliance.Icon);
        }
    }

    private void InitRegion()
    {
        // The region name falls back to the unknown text in two cases: when the target has no
        // realm id, and when the realm cache for that id has no Realm loaded.
        if (targetPlayer.realmUID.HasUniqueId())
        {
            RealmCache realmCache = RealmController.Get().GetRealmCache(targetPlayer.realmUID.GetUniqueId());

            if (realmCache.Realm != null)
            {
                regionName.text = realmCache.Realm.GetName();
            }
            else
            {
                regionName.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
            }
        }
        else
        {
            regionName.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
        }

        // The home-region row appears only when the target is in a realm other than HomeRealm. For
        // example, a player in realm 7 whose home is realm 3 shows realm 3's name, or the unknown
        // text if that realm is not cached.
        if (targetPlayer.realmUID.HasUniqueId() && targetPlayer.realmUID.GetUniqueId() != targetPlayer.HomeRealm)
        {
            homeRegionName.gameObject.transform.parent.gameObject.SetActive(true);
            RealmCache homeRealmCache = RealmController.Get().GetRealmCache(targetPlayer.HomeRealm);

            if (homeRealmCache.Realm != null)
            {
                homeRegionName.text = homeRealmCache.Realm.GetName();
            }
            else
            {
                homeRegionName.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
            }
        }
        else
        {
            homeRegionName.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    private void InitOutposts()
    {
        
        // Only cities for which IsOutpost is true are listed. Their order here decides which
        // outpost fills which slot.
        List<City> outposts = targetPlayer.GetCities().Where(city => city.IsOutpost()).ToList();

        if (outposts.Count > 0)
        {
            outpostContainer.SetActive(true);
            outpostValue.text = outposts.Count.ToString();
            // Ally and Self profiles pass a null material to the slots; all other profiles get
            // enemyUIMaterial.
            Material uiMaterial = profileType == PlayerProfileType.Ally || profileType == PlayerProfileType.Self ? null : enemyUIMaterial;
            // Every slot is visited so that slots left over from an earlier Init are hidden. For
            // example, 5 slots and 2 outposts fill slots 0 and 1 and hide slots 2 to 4.
            for (int index = 0; index < outpostComponents.Length; index++)
            {
                if (index >= outposts.Count)
                {
                    outpostComponents[index].gameObject.SetActive(false);
                }
                else
                {
                    outpostComponents[index].gameObject.SetActive(true);
                    // Each slot gets the core subtype mapped from the city's Subtype, the display
                    // name, and the level of the city's outpost structure.
                    outpostComponents[index].Init(EnumUtils.GetCityCoreSubtype(outposts[index].Subtype), outposts[index].GetDisplayName(), outposts[index].GetOutpostStructure().Level, uiMaterial);
                }
            }
        }
        else
        {
            outpostContainer.SetActive(false);
        }
    }

    private void HandleTitleInfo(Player profilePlayer)
    {
        // Fetched once and used twice: to style the target's title and to check whether the viewer
        // holds the same leader title.
        string defenderSubtype = AllianceUtils.GetMotherShipLeaderTitle();

        if (profilePlayer.Title != null)
        {
            titleName.gameObject.SetActive(true);
            titleIcon.gameObject.SetActive(true);

            titleName.text = LanguageContext.GetServerLanguageEntry(profilePlayer.Title.Name);
            // A visible title sits in the header, so the name row needs less left padding than the
            // 50 used without one.
            nameHeaderContainerLayout.padding.left = 10;

            // The leader title gets its own icon, pivot and orange color. Every other title is
            // styled as a buff or a debuff below.
            if (profilePlayer.Title.Subtype.Equals(defenderSubtype))
            {
                titleIcon.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
                titleIcon.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.4f);
                titleName.color = TextUtils.orangeColor;
            }
            else
            {
                List<Stat> titleStats = profilePlayer.Title.stats;
                // Only the first stat is checked. A missing or empty stat list, or a first
                // modifier of zero or more, counts as a buff; for example, a first modifier of
                // -0.1 gives the debuff icon and the enemy color.
                bool isBuff = titleStats == null || titleStats.Count <= 0 || !(titleStats[0].Modifier < 0);

                titleIcon.sprite = isBuff ? ResourceManager.GetTitleSpriteResource("icon_title_buff") : ResourceManager.GetTitleSpriteResource("icon_title_debuff");
                titleIcon.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.25f);
                titleName.color = isBuff ? TextUtils.friendlyColor : TextUtils.enemyColor;
            }
        }
        else
        {
            titleName.gameObject.SetActive(false);
            titleIcon.gameObject.SetActive(false);
            nameHeaderContainerLayout.padding.left = 50;
        }

        Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
        // The viewer counts as leader only when their own title's subtype equals the leader
        // subtype.
        bool currentPlayerIsLeader = currentPlayer.Title != null && currentPlayer.Title.Subtype.Equals(defenderSubtype);

        if (currentPlayerIsLeader && currentPlayer.realmUID.GetUniqueId() == profilePlayer.realmUID.GetUniqueId())  // Only available to the MS leader
        {
            // hadTitle tells titleEditButton.Init whether the target already holds a title. The
            // icon likewise switches between the edit sprite and the plain title sprite.
            bool hadTitle = profilePlayer.Title != null;

            // A target who already holds the leader title gets no edit button, even when the
            // viewer is the leader.
            if (profilePlayer.Title == null || !profilePlayer.Title.Subtype.Equals(defenderSubtype))
            {
                titleEditButton.gameObject.SetActive(true);
                titleEditButton.Init(profilePlayer, hadTitle);
                titleEditIcon.sprite = profilePlayer.Title != null ? ResourceManager.GetTitleSpriteResource("icon_title_edit"): ResourceManager.GetTitleSpriteResource("icon_title");
            }
            else
            {
                titleEditButton.gameObject.SetActive(false);
            }
        }
        else
        {
            titleEditButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the inherited profileType field, so it gives the right result only after DoInit has
    /// run.
    /// </summary>
    private void ResizePanels()
    {
        if (profileType == PlayerProfileType.Self)
        {
            footerPanel.SetActive(false);
            mainPanelTransform.sizeDelta = new Vector2(mainPanelTransform.sizeDelta.x, tallMainPanel);
        }
        else
        {
            footerPanel.SetActive(true);
            mainPanelTransform.sizeDelta = new Vector2(mainPanelTransform.sizeDelta.x, smallMainPanel);
        }
    }

    /// <summary>
    /// Public so it can be started from outside; OnEnable starts it on every enable.
    /// </summary>
    public IEnumerator SnapScrollRect()
    {
        // The wait lets the layout settle for the frame before the scroll position is set.
        yield return UnityUtils.WaitEndOfFrame;

        if (scrollingPanel != null)
        {
            // A normalizedPosition of Vector2.one puts both axes at their maximum, which for a
            // vertical list is the top.
            scrollingPanel.gameObject.GetComponent<ScrollRect>().normalizedPosition = Vector2.one;
        }
    }

    /// <summary>
    /// Takes explicit parameters, unlike the Init* helpers. The switch has no default case, so any
    /// type without a case leaves all four containers hidden.
    /// </summary>
    private void UpdateButtonSets(Player targetPlayer, PlayerProfileType profileType)
    {
        // Hide all button sets
        allyButtonContainer.SetActive(false);
        enemyButtonContainer.SetActive(false);
        neutralCanInviteButtonContainer.SetActive(false);
        neutralCannotInviteButtonContainer.SetActive(false);

        // Show and populate based on type
        switch (profileType)
        {
            case PlayerProfileType.Ally:
                allyButtonContainer.SetActive(true);
                // The reinforce and trade buttons are set up only for allies, and the invite
                // button only for neutral players who can be invited.
                HandleReinforceButton(targetPlayer);
                HandleTradeButton(targetPlayer);
                break;
            case PlayerProfileType.Enemy:
                enemyButtonContainer.SetActive(true);
                break;
            case PlayerProfileType.NeutralCanInvite:
                neutralCanInviteButtonContainer.SetActive(true);
                HandleInviteButton();
                break;
            case PlayerProfileType.NeutralCannotInvite:
                neutralCannotInviteButtonContainer.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Can be called on its own to rebuild the lists. Each call starts by clearing the rows
    /// recorded from earlier calls.
    /// </summary>
    public void PopulateStatPanels(Player targetPlayer, PlayerProfileType profileType)
    {
        // Rows from earlier calls are passed to UnityUtils.ClearGameObjectList before new rows are
        // added to the same list.
        UnityUtils.ClearGameObjectList(scrollElements);

        //Battle statistics

        AddElement(combatInfoContainer,
            MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "player_combat_victories"),
            CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("player_combat_victories")));

        // The combat section always shows four counters, player and NPC victories and losses,
        // followed by the PvP units defeated total. It is shown for every profile type.
        AddElement(combatInfoContainer,
            MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "npc_combat_victories"),
            CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("npc_combat_victories")));

        AddElement(combatInfoContainer,
            MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "player_combat_losses"),
            CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("player_combat_losses")));

        AddElement(combatInfoContainer,
            MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "npc_combat_losses"),
            CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("npc_combat_losses")));

        AddPVPUnitsDefeatedElement(targetPlayer, combatInfoContainer);

        //Heroes Captured
        Structure containment = targetPlayer.GetHome().GetStructureByBuildingType(StructureType.Containment);
        // The captured-heroes section is hidden when the home city has no Containment structure or
        // holds no heroes. Otherwise it shows a count row and then one hero row per hero.
        if (containment != null)
        {
            List<Hero> heroes = containment.GetHeroes();
            if (heroes.Count > 0)
            {
                heroInfoContainer.gameObject.SetActive(true);
                AddElement (heroInfoContainer, BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry (heroesCaptured), heroes.Count.ToString());
                foreach(Hero currentHero in heroes)
                {
                    AddHeroElement (currentHero);
                }
            }
            else
            {
                heroInfoContainer.gameObject.SetActive(false);
            }
        }
        else
        {
            heroInfoContainer.gameObject.SetActive(false);
        }

        // Facility and alliance statistics are built only for Ally and Self profiles. For all
        // others, both containers are hidden and no rows are created.
        if (profileType == PlayerProfileType.Ally || profileType == PlayerProfileType.Self)
        {
            // Facilities
            facilityInfoContainer.gameObject.SetActive(true);
            // The same helper serves units and defenses; only the label key and the subtype list
            // differ.
            AddTroopsInFacilityElement(targetPlayer, facilityInfoContainer, totalUnitsInFacility, unitSubtypes);
            AddTroopsInFacilityElement(targetPlayer, facilityInfoContainer, totalDefensesInFacility, defenseSubtypes);
            AddHeroLevelElement(targetPlayer,facilityInfoContainer);

            // This count is shown with plain ToString rather than LargeValueFormat, so large
            // values are not abbreviated.
            AddElement(facilityInfoContainer,
                MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "carriers_upgraded"),
                targetPlayer.GetCounterQuantity("carriers_upgraded").ToString());

            AddProducedUnitsElement(targetPlayer, facilityInfoContainer);

            AddProducedDefensesElement(targetPlayer, facilityInfoContainer);

            AddElement(facilityInfoContainer,
                MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "objectives_collected"),
                CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("objectives_collected")));

            // The "Gear Crafted" row reads the items_category_gear_bought counter.
            AddElement(facilityInfoContainer,
                BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(gearCrafted),
                CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("items_category_gear_bought")));
            
            AddElement(facilityInfoContainer,
                BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(gearUpgraded),
                CostUtils.LargeValueFormat(targetPlayer.GetCounterQuantity("items_upgraded")));

            //Alliance
            if (targetPlayer.HasAlliance())
            {
                allianceInfoContainer.gameObject.SetActive(true);

                AddElement(allianceInfoContainer,
                    MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "alliance_members_helped"),
                    targetPlayer.GetCounterQuantity("alliance_members_helped").ToString());

                // The counter is divided by 1000 and floored; for example, 2750 shows as 2.
                AddElement(allianceInfoContainer,
                    MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "territory_contested"),
                    ((long)Mathf.Floor(targetPlayer.GetCounterQuantity("territory_contested") * (1f / 1000f))).ToString());

                AddElement(allianceInfoContainer,
                    MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "upgraded_harvest_outposts"),
                    targetPlayer.GetCounterQuantity("upgraded_harvest_outposts").ToString());

                AddElement(allianceInfoContainer,
                    MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("counter", "upgraded_strategic_outposts"),
                    targetPlayer.GetCounterQuantity("upgraded_strategic_outposts").ToString());
            }
            else
            {
                allianceInfoContainer.gameObject.SetActive(false);
            }
        }
        else
        {
            // Hide stats not available to other players
            facilityInfoContainer.gameObject.SetActive(false);
            allianceInfoContainer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For each listed subtype, List.Find takes only the first home unit with that Subtype and adds
    /// its Quantity. For example, 100 tier 1 light infantry and 40 tier 2 heavy infantry give 140.
    /// The parameter hides the static field of the same name, so defenseSubtypes can be passed in
    /// too.
    /// </summary>
    private void AddTroopsInFacilityElement(Player player, Transform scrollView, string elementNameTag, string[] unitSubtypes)
    {
        City home = player.GetHome();
        List<Unit> units = home.GetUnits();
        long totalUnitsCount = 0;
        foreach (string loopSubtype in unitSubtypes)
        {
            Unit unit = units.Find(u => u.Subtype.Equals(loopSubtype));
            if (unit != null)
            {
                totalUnitsCount += unit.Quantity;
            }
        }

        AddElement(scrollView, LanguageContext.GetScriptLanguageEntry (elementNameTag), CostUtils.LargeValueFormat (totalUnitsCount));
    }

    /// <summary>
    /// Shows the level from the hero's CalculateLevel, or the unknown text when the player has no
    /// hero.
    /// </summary>
    private void AddHeroLevelElement(Player player, Transform scrollView)
    {
        Hero hero = player.GetHero();
        string levelStr = hero != null ? hero.CalculateLevel().ToString() : LanguageContext.GetScriptLanguageEntry("unknown_text");

        AddElement(scrollView, LanguageContext.GetScriptLanguageEntry(heroLevelText), levelStr);
    }

    /// <summary>
    /// Adds 17 produced counters: basic defenses at tiers 0 to 4, and advanced, experimental and
    /// air defenses at tiers 1 to 4. For example, 3 of each gives 51.
    /// </summary>
    private void AddProducedDefensesElement(Player targetPlayer, Transform scrollView)
    {
        // This valus is handled by the server
        long producedDefensesT0 = targetPlayer.GetCounterQuantity("basic_defense_t0_produced");

        long producedDefensesT1 = targetPlayer.GetCounterQuantity("basic_defense_t1_produced");

        long producedDefensesT2 = targetPlayer.GetCounterQuantity("basic_defense_t2_produced");

        long producedDefensesT3 = targetPlayer.GetCounterQuantity("basic_defense_t3_produced");

        long producedDefensesT4 = targetPlayer.GetCounterQuantity("basic_defense_t4_produced");

        long basicDefensesProduced = producedDefensesT0 + producedDefensesT1 + producedDefensesT2 + producedDefensesT3 + producedDefensesT4;

        long advancedDefensesT1 = targetPlayer.GetCounterQuantity("advanced_defense_t1_produced");
        long advancedDefensesT2 = targetPlayer.GetCounterQuantity("advanced_defense_t2_produced");
        long advancedDefensesT3 = targetPlayer.GetCounterQuantity("advanced_defense_t3_produced");
        long advancedDefensesT4 = targetPlayer.GetCounterQuantity("advanced_defense_t4_produced");

        long advancedDefensesProduced = advancedDefensesT1 + advancedDefensesT2 + advancedDefensesT3 + advancedDefensesT4;

        // For the moment, we'll handle experimental similar to basic / advanced
        long experimentalT1 = targetPlayer.GetCounterQuantity("experimental_defense_t1_produced");
        long experimentalT2 = targetPlayer.GetCounterQuantity("experimental_defense_t2_produced");
        long experimentalT3 = targetPlayer.GetCounterQuantity("experimental_defense_t3_produced");
        long experimentalT4 = targetPlayer.GetCounterQuantity("experimental_defense_t4_produced");

        long experimentalDefensesProduced = experimentalT1 + experimentalT2 + experimentalT3 + experimentalT4;

        long airDefensesT1 = targetPlayer.GetCounterQuantity("air_defense_t1_produced");
        long airDefensesT2 = targetPlayer.GetCounterQuantity("air_defense_t2_produced");
        long airDefensesT3 = targetPlayer.GetCounterQuantity("air_defense_t3_produced");
        long airDefensesT4 = targetPlayer.GetCounterQuantity("air_defense_t4_produced");

        long airDefensesProduced = airDefensesT1 + airDefensesT2 + airDefensesT3 + airDefensesT4;


        long totalDefensesProduced = basicDefensesProduced + advancedDefensesProduced + experimentalDefensesProduced + airDefensesProduced;

        AddElement(scrollView, LanguageContext.GetScriptLanguageEntry(defensesProduced), CostUtils.LargeValueFormat(totalDefensesProduced));
    }

    /// <summary>
    /// Adds 16 produced counters: light infantry, heavy infantry, vehicles and air units, each at
    /// tiers 1 to 4, into one total.
    /// </summary>
    private void AddProducedUnitsElement(Player targetPlayer, Transform scrollView)
    {
        // This values are handled by the server
        long producedInfantryT1 = targetPlayer.GetCounterQuantity("light_infantry_t1_produced");

        long producedInfantryT2 = targetPlayer.GetCounterQuantity("light_infantry_t2_produced");

        long producedInfantryT3 = targetPlayer.GetCounterQuantity("light_infantry_t3_produced");

        long producedInfantryT4 = targetPlayer.GetCounterQuantity("light_infantry_t4_produced");

        long lightInfantryProduced = producedInfantryT1 + producedInfantryT2 + producedInfantryT3 + producedInfantryT4;

        long heavyInfantryT1 = targetPlayer.GetCounterQuantity("heavy_infantry_t1_produced");
        long heavyInfantryT2 = targetPlayer.GetCounterQuantity("heavy_infantry_t2_produced");
        long heavyInfantryT3 = targetPlayer.GetCounterQuantity("heavy_infantry_t3_produced");
        long heavyInfantryT4 = targetPlayer.GetCounterQuantity("heavy_infantry_t4_produced");

        long heavyInfantryProduced = heavyInfantryT1 + heavyInfantryT2 + heavyInfantryT3 + heavyInfantryT4;

        long vehicleT1 = targetPlayer.GetCounterQuantity("vehicle_t1_produced");
        long vehicleT2 = targetPlayer.GetCounterQuantity("vehicle_t2_produced");
        long vehicleT3 = targetPlayer.GetCounterQuantity("vehicle_t3_produced");
        long vehicleT4 = targetPlayer.GetCounterQuantity("vehicle_t4_produced");

        long vehicleProduced = vehicleT1 + vehicleT2 + vehicleT3 + vehicleT4;

        long airT1 = targetPlayer.GetCounterQuantity("air_t1_produced");
        long airT2 = targetPlayer.GetCounterQuantity("air_t2_produced");
        long airT3 = targetPlayer.GetCounterQuantity("air_t3_produced");
        long airT4 = targetPlayer.GetCounterQuantity("air_t4_produced");

        long airProduced = airT1 + airT2 + airT3 + airT4;

        long totalUnitsProduced = lightInfantryProduced + heavyInfantryProduced + vehicleProduced + airProduced;

        AddElement(scrollView, LanguageContext.GetScriptLanguageEntry(unitsProduced), CostUtils.LargeValueFormat(totalUnitsProduced));
    }

    /// <summary>
    /// Adds 45 killed counters. These cover tier 0 basic defense, infantry, vehicles, air units and
    /// the four defense kinds at tiers 1 to 4, plus eight tier 4 mech and prototype counters and
    /// four tier 4 alien counters. The total is shown in shortened form.
    /// </summary>
    private void AddPVPUnitsDefeatedElement(Player targetPlayer, Transform scrollView)
    {
        long totalPvpUnitsDefeated = 0;

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("basic_defense_t0_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("light_infantry_t1_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("heavy_infantry_t1_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("vehicle_t1_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_t1_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("basic_defense_t1_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("advanced_defense_t1_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("experimental_defense_t1_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_defense_t1_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("light_infantry_t2_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("heavy_infantry_t2_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("vehicle_t2_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_t2_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("basic_defense_t2_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("advanced_defense_t2_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("experimental_defense_t2_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_defense_t2_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("light_infantry_t3_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("heavy_infantry_t3_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("vehicle_t3_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_t3_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("basic_defense_t3_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("advanced_defense_t3_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("experimental_defense_t3_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_defense_t3_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("light_infantry_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("heavy_infantry_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("vehicle_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_t4_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("basic_defense_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("advanced_defense_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("experimental_defense_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("air_defense_t4_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("mech_infantry_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("mech_vehicle_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("prototype_infantry_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("prototype_vehicle_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("mech_antiair_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("mech_antipersonnel_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("prototype_air_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("prototype_sniper_t4_killed");

        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("alien_light_infantry_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("alien_heavy_infantry_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("alien_vehicle_t4_killed");
        totalPvpUnitsDefeated += targetPlayer.GetCounterQuantity("alien_air_vehicle_t4_killed");

        AddElement(scrollView, LanguageContext.GetScriptLanguageEntry(pvpUnitsDefeated), TextUtils.DisplayShortenedValue(totalPvpUnitsDefeated));
    }

    /// <summary>
    /// Instantiates statPrefab under the given container, fills its name and value, and records the
    /// row so the next PopulateStatPanels can clear it.
    /// </summary>
    private void AddElement(Transform scrollView, string statName, string statValue)
    {
        GameObject newElementObject = UnityUtils.InstantiateFromPrefab(statPrefab, scrollView);
        PlayerProfileStatComponent statComp = newElementObject.GetComponent<PlayerProfileStatComponent>();
        statComp.Init(statName, statValue);
        scrollElements.Add(newElementObject);
    }

    /// <summary>
    /// Always parents to heroInfoContainer. The row is recorded in scrollElements alongside the
    /// stat rows.
    /// </summary>
    private void AddHeroElement(Hero hero)
    {
        GameObject newElementObject = UnityUtils.InstantiateFromPrefab(heroPrefab, heroInfoContainer);
        PlayerProfileHeroCapturedComponent heroComp = newElementObject.GetComponent<PlayerProfileHeroCapturedComponent>();
        heroComp.Init(hero);
        scrollElements.Add(newElementObject);
    }

    /// <summary>
    /// Outside the Map state, the world view is requested first and the city jump waits for
    /// GoToComplete. When already on the map, or when no HUD manager exists, it jumps to the city
    /// straight away.
    /// </summary>
    private void OnGoToClick()
    {
        HudStateManager manager = HudStateManager.Get();

        if (manager != null && manager.State != HudState.Map)
        {
            manager.ShowWorld(false);

            // Ensure we don't handle this more than once.
            manager.OnStateChanged -= GoToComplete;
            manager.OnStateChanged += GoToComplete;
        }
        else
        {
            GoToCity();
        }
    }

    /// <summary>
    /// Unsubscribes on the first state change it sees. It navigates only if that change reached
    /// Map; any other first state ends the go-to without moving.
    /// </summary>
    private void GoToComplete(HudState currentState)
    {
        HudStateManager manager = HudStateManager.Get();
        if (manager != null)
        {
            manager.OnStateChanged -= GoToComplete;

            if (currentState == HudState.Map)
            {
                GoToCity();
            }
        }
    }

    /// <summary>
    /// Fills the shared title details panel with the target's Title, then shows it as a modal
    /// activity.
    /// </summary>
    private void OnTitleDetails()
    {
        UIController controller = UIController.GetUIController();
        controller.titleDetailsPanel.HandleContents(targetPlayer.Title);
        ActivityManager.Show(controller.titleDetailsPanel, PanelType.Modal, true);
    }

    /// <summary>
    /// Public so it can also be wired up from outside. It pops the current activity, which is why
    /// the back button appears only when the stack holds more than one.
    /// </summary>
    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// The panel always reports that it blocks input.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }
}
