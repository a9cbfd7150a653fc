/*
 * Shows the radar report for a march heading toward the player. One of the Init methods stores the
 * march data in fields, and OnEnable later reads those fields to fill in the header, coordinates,
 * dropship art and arrival time. It then reveals more troop, hero, power and stat detail as the
 * radar level rises. Friendly or hostile styling comes from comparing the current player's
 * alliance tag with the march's tag. Troop rows are spawned from a prefab through SpawnUnit, which
 * also sums their quantities, and OnDisable hands them to UnityUtils.ClearGameObjectList. OnEnable
 * works only from stored fields, so an Init call has to come before the panel is enabled.
 */
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;

public class IncomingMarchReportPanel : WindowPanel
{
	/// <summary>
	/// Each constant is a localization key passed to LanguageContext.GetScriptLanguageEntry, and
	/// the Translate attribute carries the English text for that key.
	/// </summary>
	[Translate("No Information Available: Upgrade your Satellite Uplink to increase your Radar level.", false)]
	public const string noInfoUpgradeUplinkText = "no_info_upgrade_uplink";
	[Translate("Hostile Deployment Incoming", false)]
	public const string hostileDeploymentIncomingText = "hostile_deployment_incoming";
	[Translate("Friendly Deployment Incoming", false)]
	public const string friendlyDeploymentIncomingText = "friendly_deployment_incoming";
	[Translate("Attack Incoming from: ", false)]
	public const string attackIncomingFromText = "attack_incoming_from_text";
	[Translate("Scout Incoming from: ", false)]
	public const string scoutIncomingFromText = "scout_incoming_from_text";
	[Translate("Trade Incoming from: ", false)]
	public const string tradeIncomingFromText = "trade_incoming_from_text";
	[Translate("Assist Incoming from: ", false)]
	public const string assistIncomingFromText = "assist_incoming_from_text";
	[Translate("Conflicting Gather Incoming from: ", false)]
	public const string conflictingGatherIncomingFromText = "conflicting_gather_incoming_from_text";
	[Translate("Conflicting Contest Incoming from: ", false)]
	public const string conflictingContestIncomingFromText = "conflicting_contest_incoming_from_text";
	/// <summary>
	/// Chosen by the caller and stored as reportType. OnEnable gives Attack and Assist the troop,
	/// hero and power sections, and hides the troop widgets for every other value.
	/// </summary>
	public enum IncomingType
	{
		Attack,
		Delivery,
		Scout,
		Assist,
		Other
	}
	/// <summary>
	/// These two sprites are assigned to dropshipShadowSprite depending on whether IsAllyMarch is
	/// true.
	/// </summary>
	public Sprite friendlyShadow;
	public Sprite enemyShadow;
	public Text marchIncomingLabel;
	public Text radarLevelText;
	public Text headerLabel;
	public Text sourceCoordinates;
	public Text destinationCoordinates;
	public Image coordinateArrow;
	public Button extendedRadarInfoButton;
	public GameObject noInformationPanel;
	public GameObject attackerPanel;
	public Text attackerName;
	public Text attackerAllianceTag;
	public Text arrivalTime;
	public Image marchIntentIcon;
	public Text marchIntentLabel;
	public Text estimatedTotalUnits;
	public GameObject troopHeader;
	public GameObject troopPanel;
	public GameObject heroPresentPanel;
	public Text heroStatus;
	public Text heroName;
	public Text heroLevelText;
	public Image heroIcon;
	public Text troopsPresentText;
	public Text deploymentPowerText;
	public Transform unitListTransform;
	public GameObject spawnableUnitComponent;
	public GameObject statsAndSkillHeader;
	public ScoutingReportStatsPanel statsPanel;
	public Image dropshipSprite;
	public Image dropshipShadowSprite;
	public GameObject alliancePanel;

	/// <summary>
	/// The blue arrow marks a friendly march between the two coordinate labels, and the red arrow
	/// marks a hostile one.
	/// </summary>
	public Sprite redArrow;
	public Sprite blueArrow;

	/// <summary>
	/// stats is only handed to statsPanel.Init, at radar level 8 and above. unitTypes is only
	/// iterated at exactly level 7.
	/// </summary>
	private List<Stat> stats;
	private Dictionary<UnitType, long> unitTypes;
	private string ownerName;
    private string allianceTag;
	private int startX;
	private int startY;
	private int destinationX;
	private int destinationY;
	/// <summary>
	/// Nullable because a report may lack these values at lower radar levels. OnEnable calls .Value
	/// only in the radar tiers that display them, so the caller must supply a value for those tiers
	/// or the read throws InvalidOperationException.
	/// </summary>
	private long? totalPower;
	private long? heroLevel;
	private bool? heroPresent;
	private long? totalUnits;
	private long? estimateTotalUnits;
	private long? secondsToArrival;

	private Notification notification;
	private MarchHero hero;
	private List<Unit> units;

	private int radarLevelValue;

	private IncomingType reportType;
	/// <summary>
	/// Every row spawned by SpawnUnit is added to this list so that OnDisable can pass the whole
	/// set to UnityUtils.ClearGameObjectList.
	/// </summary>
	private List<GameObject> unitScrollElements = new List<GameObject>();
	private List<GameObject> statScrollElements = new List<GameObject>();

	/// <summary>
	/// Running total of spawned row quantities. It is reset to zero right before each spawn loop,
	/// so the troops-present label shows only the rows from the current showing.
	/// </summary>
	private long localUnitCount;
	/// <summary>
	/// Together with carrierLevel, this is turned into a dropship sprite name in OnEnable through
	/// EnumUtils.GetCarrierSpriteName.
	/// </summary>
	private string carrierSubtype;
	private int carrierLevel;

	private MarchIntent intent;

	/// <summary>
	/// Stores the full attack report. Nothing is drawn here; OnEnable builds the display from these
	/// fields when the panel is shown.
	/// </summary>
	public void InitAttack(string ownerName, string allianceTag, int startX, int startY, int destinationX, int destinationY, List<Stat> stats,
		Dictionary<UnitType, long> unitTypes, long? totalPower, MarchHero hero, bool? heroPresent, long? totalUnits,
		long? estimateTotalUnits, long? secondsToArrival, Notification notification, List<Unit> units,
		int radarLevelValue, IncomingType reportType, string carrierSubtype, int carrierLevel, MarchIntent intent)
	{
		this.ownerName = ownerName;
        this.allianceTag = allianceTag;
		this.startX = startX;
		this.startY = startY;
		this.destinationX = destinationX;
		this.destinationY = destinationY;
		this.stats = stats;
		this.unitTypes = unitTypes;
		this.totalPower = totalPower;
		this.hero = hero;
		// heroLevel is read from the hero only when one is given. With a null hero the field keeps
		// its earlier value, which OnEnable never reads, because the level-5 block requires
		// HasHero.
		if (hero != null)
		{
			this.heroLevel = hero.GetLevel();
		}
		this.heroPresent = heroPresent;
		this.totalUnits = totalUnits;
		this.estimateTotalUnits = estimateTotalUnits;
		this.secondsToArrival = secondsToArrival;
		this.notification = notification;
		this.units = units;

		this.radarLevelValue = radarLevelValue;
		this.reportType = reportType;
		this.carrierSubtype = carrierSubtype;
		this.carrierLevel = carrierLevel;

		this.intent = intent;
	}

	/// <summary>
	/// Same as InitAttack minus the hero, so the hero and heroPresent fields are cleared.
	/// </summary>
	public void InitAssist(string ownerName, string allianceTag, int startX, int startY, int destinationX, int destinationY, List<Stat> stats,
		Dictionary<UnitType, long> unitTypes, long? totalPower, long? totalUnits,
		long? estimateTotalUnits, long? secondsToArrival, Notification notification, List<Unit> units,
		int radarLevelValue, IncomingType reportType, string carrierSubtype, int carrierLevel, MarchIntent intent)
	{
		this.ownerName = ownerName;
        this.allianceTag = allianceTag;
		this.startX = startX;
		this.startY = startY;
		this.destinationX = destinationX;
		this.destinationY = destinationY;
		this.stats = stats;
		this.unitTypes = unitTypes;
		this.totalPower = totalPower;
		this.hero = null;
		this.heroPresent = null;
		this.totalUnits = totalUnits;
		this.estimateTotalUnits = estimateTotalUnits;
		this.secondsToArrival = secondsToArrival;
		this.notification = notification;
		this.units = units;

		this.radarLevelValue = radarLevelValue;
		this.reportType = reportType;
		this.carrierSubtype = carrierSubtype;
		this.carrierLevel = carrierLevel;

		this.intent = intent;
	}

	/// <summary>
	/// Sets only the header-level fields. Stats, units, hero and power keep whatever an earlier
	/// Init stored, and OnEnable reads those only when reportType is Attack or Assist.
	/// </summary>
	public void InitDelivery(string ownerName, string allianceTag, int startX, int startY, int destinationX, int destinationY,
		long? secondsToArrival, Notification notification, int radarLevelValue, IncomingType reportType, 
		string carrierSubtype, int carrierLevel, MarchIntent intent)
	{
		this.ownerName = ownerName;
        this.allianceTag = allianceTag;
		this.startX = startX;
		this.startY = startY;
		this.destinationX = destinationX;
		this.destinationY = destinationY;
		this.secondsToArrival = secondsToArrival;
		this.notification = notification;
		this.radarLevelValue = radarLevelValue;
		this.reportType = reportType;
		this.carrierSubtype = carrierSubtype;
		this.carrierLevel = carrierLevel;

		this.intent = intent;
	}

	/// <summary>
	/// Takes the same field set as InitDelivery, so the same rule applies: troop and hero data are
	/// left untouched.
	/// </summary>
	public void InitScout(string ownerName, string allianceTag, int startX, int startY, int destinationX, int destinationY, 
		long? secondsToArrival, Notification notification, int radarLevelValue, IncomingType reportType, string carrierSubtype,
		int carrierLevel, MarchIntent intent)
	{
		this.ownerName = ownerName;
        this.allianceTag = allianceTag;
		this.startX = startX;
		this.startY = startY;
		this.destinationX = destinationX;
		this.destinationY = destinationY;
		this.secondsToArrival = secondsToArrival;
		this.notification = notification;
		this.radarLevelValue = radarLevelValue;
		this.reportType = reportType;
		this.carrierSubtype = carrierSubtype;
		this.carrierLevel = carrierLevel;

		this.intent = intent;
	}

	/// <summary>
	/// Builds the whole report each time the panel is enabled, from the fields stored by the last
	/// Init call.
	/// </summary>
	private void OnEnable()
	{
		// Computed once and reused for the title, arrow, shadow and tag colours. A march with no
		// alliance, or one whose tag differs from the player's alliance tag, is styled as hostile.
		bool isAllyMarch = IsAllyMarch();
		marchIncomingLabel.text = isAllyMarch ? LanguageContext.GetScriptLanguageEntry(friendlyDeploymentIncomingText) : LanguageContext.GetScriptLanguageEntry(hostileDeploymentIncomingText);
		marchIncomingLabel.color = isAllyMarch ? TextUtils.friendlyColor : TextUtils.enemyColor;
		
		sourceCoordinates.text = startX + "," + startY;
		destinationCoordinates.text = destinationX + "," + destinationY;
		coordinateArrow.sprite = isAllyMarch ? blueArrow : redArrow;

		// Set Orders Container
		HandleIntentContainer();

		// Handle report content based on Radar Level

		string radarLevel = string.Empty;
		// The player's own Satellite Uplink gates everything. If it is missing or below level 1,
		// radar 0 is shown with only the no-information panel, and the passed radarLevelValue is
		// ignored.
		Structure uplink = Player.GetCurrentPlayer().GetHome().GetStructureByBuildingType(StructureType.SatelliteUplink);
		if (uplink == null || uplink.GetLevel() < 1)
		{
			radarLevel = "<b>" + TextUtils.AddColorTags("0", TextUtils.highlightedHex) + "</b>";
			radarLevelText.text = LanguageContext.GetScriptLanguageEntry("radar_radar_level") + ": " + radarLevel;

			noInformationPanel.SetActive(true);
			attackerPanel.SetActive(false);
			troopHeader.SetActive(false);
			troopPanel.SetActive(false);
			statsAndSkillHeader.SetActive(false);
			statsPanel.gameObject.SetActive(false);
			return;
		}
		else
		{
			// With a built uplink, a radarLevelValue of 0 only logs and returns before any section
			// is shown or hidden.
			if (radarLevelValue == 0)
			{
				LogUtils.Log("Error : Radar level 0 needs handled");
				return;
			}
			else
			{
				radarLevel = "<b>" + TextUtils.AddColorTags(radarLevelValue.ToString(), TextUtils.highlightedHex) + "</b>";
				radarLevelText.text = LanguageContext.GetScriptLanguageEntry("radar_radar_level") + ": " + radarLevel;
				noInformationPanel.SetActive(false);
				attackerPanel.SetActive(true);
				statsPanel.gameObject.SetActive(false);

				attackerName.text = ownerName;
                // A null or empty tag hides the whole alliance panel instead of showing empty
                // brackets.
                if (allianceTag == null || allianceTag.Length == 0)
                {
                    alliancePanel.SetActive(false);
                }
                else
                {
                    alliancePanel.SetActive(true);
                    attackerAllianceTag.text =  " [" + allianceTag + "]";
                }

                var dropshipSpriteResource = ResourceManager.GetDropshipSpriteResource(EnumUtils.GetCarrierSpriteName(carrierLevel, carrierSubtype));
                dropshipSprite.sprite = dropshipSpriteResource;
                dropshipShadowSprite.sprite = isAllyMarch ? friendlyShadow : enemyShadow;

                attackerAllianceTag.color = isAllyMarch ? TextUtils.friendlyColor : TextUtils.enemyColor;

                // The arrival time is absolute, not a countdown. For example, a notification with
                // SentTime 1000 and secondsToArrival 300 displays the time for 1300 in the
                // player's language. A null secondsToArrival shows the unknown text instead.
                string displayTime = secondsToArrival == null
					? LanguageContext.GetScriptLanguageEntry("unknown_text")
					: TimeUtils.LongDateTimeDisplay(this.notification.SentTime + secondsToArrival.Value, MeltaTro.Data.Player.GetCurrentPlayer().Language);
				arrivalTime.text = LanguageContext.GetScriptLanguageEntry("arrival_time_text") + ": " + TextUtils.AddColorTags(displayTime, "#FFFFFF");

				// Radar tiers build on each other through separate checks. Level 2 shows an
				// estimated troop count. Levels 3 to 6 show the exact total. Level 4 adds the hero
				// name, level 5 and up add the hero level, and level 6 and up add power. Level 7
				// lists units by type, and level 8 and up list individual units plus stats. For
				// example, level 6 runs the 3-to-6 branch, the level-5 hero block and the power
				// line.
				if (this.reportType == IncomingType.Attack || this.reportType == IncomingType.Assist)
				{
                    // At this tier only estimateTotalUnits is shown, and power stays unknown.
                    // estimateTotalUnits must hold a value here.
                    if (this.radarLevelValue == 2)
                    {
						// Populate Troop List
						troopHeader.gameObject.SetActive(true);
						troopPanel.gameObject.SetActive(true);
						this.heroPresentPanel.SetActive(false);

						// Display 'Estimated Troops Present (Level X)', currently estimated
						this.troopsPresentText.text = LanguageContext.GetScriptLanguageEntry("estimated_troops_present_text") + ": " + TextUtils.AddColorTags(CostUtils.LargeValueFormat(this.estimateTotalUnits.Value), TextUtils.mainHex);
						this.deploymentPowerText.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
					}
					else if (this.radarLevelValue >= 3 && this.radarLevelValue < 7)
					{

                        // Populate Troop List
                        this.estimatedTotalUnits.gameObject.SetActive(false);
						troopHeader.gameObject.SetActive(true);
						troopPanel.gameObject.SetActive(true);
						this.heroPresentPanel.SetActive(false);

						// Display 'Troops Present (Level X)'
						this.troopsPresentText.text = LanguageContext.GetScriptLanguageEntry("troops_present_text") + ": " + TextUtils.AddColorTags(CostUtils.LargeValueFormat(this.totalUnits.Value), TextUtils.mainHex);
						this.deploymentPowerText.text = LanguageContext.GetScriptLanguageEntry("unknown_text");
					}
					else
					{
						troopHeader.gameObject.SetActive(false);
						troopPanel.gameObject.SetActive(false);
					}

					// At exactly level 4 the hero is shown only when heroPresent is true. hero
					// must then be non-null, because its name and icon are read.
					if (this.radarLevelValue == 4)
					{

						// Display level appropriate hero info
						if (this.heroPresent != null && this.heroPresent.Value)
						{
							this.heroPresentPanel.SetActive(true);
							heroStatus.text = LanguageContext.GetScriptLanguageEntry("radar_hero_status") + ": " + TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("present_text"), TextUtils.successHex);
							this.heroName.text = LanguageContext.GetScriptLanguageEntry("radar_hero_name") + ": " + TextUtils.AddColorTags(this.hero.name, TextUtils.mainHex);
							// Not available at level 4
							this.heroLevelText.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + ": " + TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("unknown_text"), TextUtils.mainHex);
							this.heroIcon.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)this.hero.icon));
						}
						else
						{
							this.heroPresentPanel.SetActive(false);
						}
					}

                    // From level 5 on, the hero's level shows as well. This checks that a hero
                    // exists and is not marked absent, and heroLevel must hold a value whenever hero is set.
                    if (this.radarLevelValue >= 5)
                    {
                        // Display level appropriate hero info
                        if (this.HasHero() && this.heroPresent != false)
                        {
                            // Reached when a hero is set and heroPresent is true or null. Unlike
                            // level 4, a null flag counts as present here.
                            this.heroPresentPanel.SetActive(true);
                            heroStatus.text = LanguageContext.GetScriptLanguageEntry("radar_hero_present") + ": <color=#6CDE96>" + LanguageContext.GetScriptLanguageEntry("present_text") + "</color>";
                            this.heroName.text = LanguageContext.GetScriptLanguageEntry("radar_hero_name") + ": " + TextUtils.AddColorTags(this.hero.name, TextUtils.mainHex);
                            this.heroLevelText.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + ": " + TextUtils.AddColorTags(this.heroLevel.Value.ToString(), TextUtils.mainHex);
                            this.heroIcon.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)this.hero.icon));
                        }
                        else
                        {
                            this.heroPresentPanel.SetActive(false);
                        }
                    }

					// From level 6 on, power replaces the unknown text. totalPower must hold a
					// value, because .Value is read without a check.
					if (this.radarLevelValue >= 6)
					{
						this.deploymentPowerText.text = TextUtils.DisplayShortenedValue(this.totalPower.Value);
					}

					// Level 7 and level 8-plus are exclusive, so the rows are spawned only once
					// per showing. This tier lists one row per unit type with its count from
					// unitTypes.
					if (this.radarLevelValue == 7)
					{
                        troopHeader.gameObject.SetActive(true);
                        troopPanel.gameObject.SetActive(true);

                        bool alternateColor = false;

                        // Reset before spawning so the label below counts only these rows. For
                        // example, types with counts 120 and 30 give a total of 150.
                        localUnitCount = 0;

                        foreach (var unitType in unitTypes)
                        {
                            alternateColor = SpawnUnit(alternateColor, unitType.Key.Name, unitType.Value);
                        }

                        troopsPresentText.text = LanguageContext.GetScriptLanguageEntry("troops_present_text") + ": " + TextUtils.AddColorTags(CostUtils.LargeValueFormat(localUnitCount), TextUtils.mainHex);
                    }

                    // The top tier lists each individual unit by name and quantity instead of by
                    // type, and also reveals the stats panel.
                    if (this.radarLevelValue >= 8)
                    {
                        // Populate Unit List with Info

                        troopHeader.gameObject.SetActive(true);
                        troopPanel.gameObject.SetActive(true);

                        bool alternateColor = false;

                        localUnitCount = 0;

                        for (int i = 0; i < this.units.Count; i++)
                        {
                            alternateColor = SpawnUnit(alternateColor, this.units[i].Name, this.units[i].Quantity);
                        }

                        statsPanel.Init(stats);
                        statsPanel.gameObject.SetActive(true);

                        troopsPresentText.text = LanguageContext.GetScriptLanguageEntry("troops_present_text") + ": " + TextUtils.AddColorTags(CostUtils.LargeValueFormat(localUnitCount), TextUtils.mainHex);
                    }
                }
				else
				{
					// Delivery, Scout and Other reports stop after the header, dropship and
					// arrival time, with no troop section.
					troopHeader.SetActive(false);
					troopPanel.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Sets the March Intent container to display the ordered March Action information.
	/// </summary>
	private void HandleIntentContainer()
	{
		// Set icon
		var iconSpriteKey = EnumUtils.GetMarchObjectiveSpriteName(this.intent);
		// The intent first maps to a sprite key and then to the sprite, while the label text comes
		// from MarchResources for the same intent.
		var iconSprite = ResourceManager.GetMarchIntentSpriteResource(iconSpriteKey);
		marchIntentIcon.sprite = iconSprite;
		marchIntentLabel.text = MarchResources.GetOperationText(this.intent);
	}

	private bool IsAllyMarch()
	{
        Player currentPlayer = Player.GetCurrentPlayer();
        // Returns false when the player has no alliance. A null allianceTag also gives false,
        // because string.Equals(null) returns false.
        if (currentPlayer.NetworkAlliance != null && currentPlayer.NetworkAlliance.Tag.Equals(this.allianceTag))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Spawns one row under unitListTransform, adds its quantity to localUnitCount and returns the
    /// flipped colour flag for the next row. Starting from false, rows one, three and so on keep
    /// the default background, while rows two, four and so on get oddColor.
    /// </summary>
    private bool SpawnUnit(bool alternateColor, string unitName, long quantity)
	{
		GameObject unitReport = UnityUtils.InstantiateFromPrefab(spawnableUnitComponent, unitListTransform);
		this.unitScrollElements.Add(unitReport);
		ScoutingReportUnitComponent unit = unitReport.GetComponent<ScoutingReportUnitComponent>();
		unit.Init(LanguageContext.GetServerLanguageEntry(unitName), quantity);
		this.localUnitCount += quantity;
		if (alternateColor)
		{
			unit.background.color = TextUtils.oddColor;
		}
		alternateColor = !alternateColor;
		return alternateColor;
	}

	private bool HasHero()
	{
		if (this.hero == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Opens the Satellite Uplink extended-info panel from the UIController's extendedInfoContainer
	/// as a Window activity.
	/// </summary>
	public void OnExtendedInfoClick()
    {
		UIController uIController = UIController.GetUIController();
		GameObject extendedInfo = uIController.extendedInfoContainer.GetSatelliteUplinkPanel();
		SatelliteUplinkExtendedInfoPanel uplinkExtendedInfoPanel = extendedInfo.GetComponent<SatelliteUplinkExtendedInfoPanel>();

		ActivityManager.Show(uplinkExtendedInfoPanel, PanelType.Window, false);
	}

	/// <summary>
	/// Pairs with OnEnable. Rows tracked during this showing are cleared so that the next OnEnable
	/// spawns a fresh set.
	/// </summary>
	private void OnDisable()
	{
		// Clear list
		UnityUtils.ClearGameObjectList(this.unitScrollElements);
		UnityUtils.ClearGameObjectList(this.statScrollElements);
	}

	public void OnCloseButton()
	{
		ActivityManager.Close(true);
	}

	public void OnBackButton()
	{
		ActivityManager.Back();
	}

    /// <summary>
    /// Overrides the WindowPanel hook with a constant true while this report is open.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }
}
