/*
 * Drives a confirmation panel for building a new structure or upgrading an existing one. A caller
 * first attaches a BaseConfirmPanel, which also subscribes to the session's structure events. It
 * then calls InitBuild or InitUpgrade, which load the target level's mold, work out the power gain
 * and newly granted allowances, and fill the header, description, icon, buttons and lists.
 * Construction start and completion events re-run the same refresh while the panel is active. The
 * confirm handlers validate again with sounds, send busy results to the speed-up panel and report
 * currency shortfalls; otherwise they execute a build or upgrade task, send analytics and close
 * the activity.
 */
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using System.Collections.Generic;
using System;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Analytics;
using MeltaTro.Scene;

public class BuildConfirmController : MonoBehaviour, IConfirmPanelController
{
	/// <summary>
	/// Set by Attach and cleared by Detach; Refresh checks it for null before touching the UI.
	/// </summary>
	private BaseConfirmPanel panel;
	private City city;
	/// <summary>
	/// Used only for new builds, in validation, the build task and log messages.
	/// </summary>
	private SlotInstance slotIdentifier;
	private StructureType structureType;

	/// <summary>
	/// Null after InitBuild and set by InitUpgrade; the upgrade validation, upgrade task, assist
	/// timer and analytics level read it.
	/// </summary>
	private Structure structure;
	/// <summary>
	/// Mold of the target level; the source of requirements, costs, rewards and stats shown by the
	/// panel.
	/// </summary>
	private StructureLevelMold levelMold;
	/// <summary>
	/// Allowances gained by reaching the target level, computed in Init from the difference to the
	/// previous level.
	/// </summary>
	private StructureAllowanceMold[] structureAllowanceRewards;
	private long powerGain;
	/// <summary>
	/// Target level, not the current level; an upgrade from level 4 stores 5 here.
	/// </summary>
	private int level;
	/// <summary>
	/// Derived in Init from the level alone (level above 1), not from whether a structure was
	/// supplied; it selects the validation, task type, labels and analytics call.
	/// </summary>
	private bool upgrading;

	/// <summary>
	/// The Translate text is the source string and the constant is the lookup key; {0} receives the
	/// premium currency name in OnConfirmInstantClick.
	/// </summary>
	[Translate("You do not have enough {0} to build the structure.")]
	public const string notEnoughCurrencyLabel = "build_confirm_not_enough_currency_label";
	/// <summary>
	/// {0} receives the structure name and {1} the target level.
	/// </summary>
	[Translate("Upgrade {0} to level {1}?")]
	public const string upgradeStructureLevel = "upgrade_structure_level_text";
	[Translate("Build {0}?")]
	public const string buildNewStructure = "build_new_structure_text";

	public Sprite imageBackground;

	/// <summary>
	/// Must run before Init, because Init writes straight into the panel's fields. If there is no
	/// current session, no handler is added and the panel gets no live refresh.
	/// </summary>
	public void Attach(BaseConfirmPanel panel)
	{

		this.panel = panel;
		panel.SetBackgroundImage(imageBackground, 0f);

		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			session.GetPlayerEvents().StructureEvent += OnStructureEvent;
		}
	}

	/// <summary>
	/// Removes the handler added in Attach; without it, the session's event would keep a delegate
	/// to this controller and keep refreshing it.
	/// </summary>
	public void Detach()
	{
		panel = null;

		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			session.GetPlayerEvents().StructureEvent -= OnStructureEvent;
		}
	}

	public void OnEnable()
	{

	}

	public void OnDisable()
	{

	}

	/// <summary>
	/// Casts the arguments directly, so any other EventArgs type throws InvalidCastException. Only
	/// construction start and completion trigger a refresh, since those can change validation
	/// results such as busy engineers or a running upgrade.
	/// </summary>
	private void OnStructureEvent(object sender, EventArgs e)
	{
		StructureEventArgs newEvent = (StructureEventArgs)e;
		if (newEvent.EventType == StructureEventType.StructureConstructionStarted
			|| newEvent.EventType == StructureEventType.StructureConstructionCompleted)
		{
			Refresh();
		}
	}

	/// <summary>
	/// The target level is one above the current one, so a level 4 structure opens the panel for
	/// level 5.
	/// </summary>
	public void InitUpgrade(City city, Structure structure, SlotInstance slotIdentifier)
	{
		this.structure = structure;
		Init(city, structure.StructureType, structure.Level + 1, slotIdentifier);
	}

	public void InitBuild(City city, StructureType structureType, int level, SlotInstance slotIdentifier)
	{
		// Cleared so that a structure from an earlier upgrade use of this controller does not
		// carry over into a new build.
		this.structure = null;
		Init(city, structureType, level, slotIdentifier);
	}

	public void Init(City city, StructureType structureType, int level, SlotInstance slotIdentifier)
	{
		this.city = city;
		this.structureType = structureType;
		this.level = level;
		this.slotIdentifier = slotIdentifier;

		RectTransform backgroundRect = panel.selectedBackgroundImage.rectTransform;
		// Fixed 238 by 238 size for the background image, set on every Init.
		backgroundRect.sizeDelta = new Vector2(238, 238);

		string structureMoldKey = EnumUtils.GetStructureSubtype(structureType);
		StructureMold structureMold = MoldManager.Get().GetMold<StructureMold>("structure", structureMoldKey);
		levelMold = structureMold.GetLevelAt(level);
		StructureLevelMold previousLevelMold = structureMold.GetLevelAt(level - 1);
		// Example: a previous power of 120 and a new power of 150 give 30. A lower new value is
		// clamped to 0. With no previous level mold, the whole power of the level counts as gain.
		powerGain = previousLevelMold != null ? Math.Max(levelMold.power - previousLevelMold.power, 0) : levelMold.power;
		structureAllowanceRewards = GetStructureAllowanceRewards(previousLevelMold, levelMold);

		string structureName = MeltaTro.Localization.LanguageContextHelper.GetStructureNameFromMold(structureMoldKey);
		upgrading = level > 1;
		if (upgrading)
		{
			panel.headerPanel.SetTitle(String.Format(LanguageContext.GetScriptLanguageEntry(upgradeStructureLevel), structureName, level));
		}
		else
		{
			panel.headerPanel.SetTitle(String.Format(LanguageContext.GetScriptLanguageEntry(buildNewStructure), structureName));
		}

		panel.descriptionText.text = GameScene.GetStructureDescription(structureType);

		Sprite icon = ResourceManager.GetStructureIconSpriteResource(structureType);
		panel.selectedItemImage.sprite = icon;
		panel.selectedItemImage.enabled = (icon != null);

		RectTransform itemIconRect = panel.selectedItemImage.rectTransform;
		// In Unity, sizeDelta is relative to the anchor rectangle, so with stretched anchors this
		// makes the icon 50 units smaller than its parent in each dimension.
		itemIconRect.sizeDelta = new Vector2(-50, -50);

		// Runs only after the level mold, level and structure type are stored, because both
		// refresh methods read them.
		RefreshMainPanel();
		RefreshLists();
	}

	/// <summary>
	/// With no previous level, returns the target level's allowances unchanged. Otherwise it emits
	/// one entry per target subtype, holding the increase in total quantity. Example: the current
	/// level lists subtype A with quantities 2 and 1 (total 3) and the previous level lists A with
	/// 2, so the result is A with quantity 1. Subtypes that stay the same or fall are dropped. The
	/// output order follows each subtype's first appearance in the current level.
	/// </summary>
	private StructureAllowanceMold[] GetStructureAllowanceRewards(StructureLevelMold previousLevelMold, StructureLevelMold levelMold)
	{
		if (previousLevelMold == null || levelMold == null || levelMold.structure_allowances == null)
		{
			return levelMold.structure_allowances;
		}

		List<StructureAllowanceMold> allowanceRewards = new List<StructureAllowanceMold>();
		// Makes sure a subtype listed several times in the current level is diffed only once, not
		// once per entry.
		List<string> uniqueTargetSubtypes = new List<string>();

		for (int i = 0; i < levelMold.structure_allowances.Length; i++)
		{
			StructureAllowanceMold currentAlowanceMold = levelMold.structure_allowances[i];
			string targetSubtype = currentAlowanceMold.target_subtype;
			if (uniqueTargetSubtypes.Contains(targetSubtype))
			{
				continue;
			}

			uniqueTargetSubtypes.Add(targetSubtype);

			int numAllowancesCurrentLevel = CountStructureAllowance(targetSubtype, levelMold.structure_allowances);
			int numAllowancesPreviousLevel = CountStructureAllowance(targetSubtype, previousLevelMold.structure_allowances);

			int numNewAllowances = numAllowancesCurrentLevel - numAllowancesPreviousLevel;
			if (numNewAllowances > 0)
			{
				StructureAllowanceMold allowanceReward = new StructureAllowanceMold();
				allowanceReward.target_subtype = targetSubtype;
				allowanceReward.quantity = numNewAllowances;
				allowanceRewards.Add(allowanceReward);
			}
		}

		return allowanceRewards.ToArray();
	}

	/// <summary>
	/// Sums the quantity fields of matching entries rather than counting entries; a null array
	/// counts as 0.
	/// </summary>
	private int CountStructureAllowance(string targetSubtype, StructureAllowanceMold[] allowanceData)
	{
		if (allowanceData == null)
		{
			return 0;
		}

		int count = 0;
		for (int i = 0; i < allowanceData.Length; i++)
		{
			StructureAllowanceMold currentAllowanceMold = allowanceData[i];
			if (targetSubtype.Equals(currentAllowanceMold.target_subtype))
			{
				count += currentAllowanceMold.quantity;
			}
		}
		return count;
	}

	/// <summary>
	/// Skips the update when detached or when the panel's own GameObject is inactive, as checked by
	/// activeSelf, which ignores the parents' state.
	/// </summary>
	private void Refresh()
	{
		if (panel == null || !panel.gameObject.activeSelf)
		{
			return;
		}

		RefreshMainPanel();
		RefreshLists();
	}

	private void RefreshLists()
	{
		// Cleared first, so that repeated refreshes from structure events do not duplicate rows.
		panel.ClearList();

		panel.PopulateRequirements(Player.GetCurrentPlayer(), city, levelMold.requirements, levelMold.costs);
		panel.PopulateRewards(levelMold.reward);
	}

	private void RefreshMainPanel()
	{
		// The regular button is refreshed before the instant one; only the regular branch toggles
		// between the confirm and assist buttons.
		RefreshButtons(false);
		RefreshButtons(true);

		string timeRequiredText = UpgradeUtils.GetUpgradeTimeText(structureType, level);
		panel.timerText.text = timeRequiredText;
	}

	/// <summary>
	/// Validates silently and maps the result onto one button. Successes and currency shortfalls
	/// leave the button active, so that a click can report the shortfall. A running upgrade
	/// disables the instant button and turns the regular one into assist or speed-up. Busy
	/// engineers keep instant active and turn regular into speed-up. Any other result disables the
	/// button with a cannot-build or cannot-upgrade label.
	/// </summary>
	private void RefreshButtons(bool instant)
	{
		Text textLabel = instant ? panel.confirmInstantText : panel.confirmText;
		Button buttonLabel = instant ? panel.confirmInstantButton : panel.confirmButton;

		StructureValidationResult validationResult = ValidateBuild(instant, false);
		if (validationResult == StructureValidationResult.OK
			|| validationResult == StructureValidationResult.NotEnoughCurrency
			|| validationResult == StructureValidationResult.NotEnoughPremiumCurrency)
		{

			ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, buttonLabel);
			if (instant)
			{
				string buttonLabelText = upgrading
					? LanguageContext.GetScriptLanguageEntry("build_confirm_instant_upgrade_button")
					: LanguageContext.GetScriptLanguageEntry("build_confirm_instant_build_button");
				// The label is followed by the shortened premium cost of the target level.
				textLabel.text = buttonLabelText + " " + TextUtils.DisplayShortenedValue(UpgradeUtils.GetPremiumCurrencyUpgrade(structureType, level));
				panel.premiumCurrencyImage.gameObject.SetActive(true);
			}
			else
			{
				// Make sure the assist button is not visible
				SetAssist(false);

				string buttonLabelText = upgrading ? LanguageContext.GetScriptLanguageEntry("upgrade_text") : LanguageContext.GetScriptLanguageEntry("build_text");

				string timeRequired = UpgradeUtils.GetUpgradeTimeText(structureType, level);
				textLabel.text = buttonLabelText + " (" + timeRequired + ")";
				panel.attentionButtonImage.gameObject.SetActive(false);
			}

		}
		else if (validationResult == StructureValidationResult.AlreadyUpgrading)
		{
			// The instant button stays visible but disabled, still showing its price, while this
			// structure is already upgrading.
			if (instant)
			{
				ButtonUtils.ChangeButtonType(ButtonType.Disabled, buttonLabel);
				string buttonLabelText = upgrading
					? LanguageContext.GetScriptLanguageEntry("build_confirm_instant_upgrade_button")
					: LanguageContext.GetScriptLanguageEntry("build_confirm_instant_build_button");
				textLabel.text = buttonLabelText + " " + TextUtils.DisplayShortenedValue(UpgradeUtils.GetPremiumCurrencyUpgrade(structureType, level));
				panel.premiumCurrencyImage.gameObject.SetActive(true);
			}
			else if (Player.GetCurrentPlayer().HasAlliance() && structure.GetTimer().IsAllianceHelpAllowed())
			{
				// Only swaps the confirm button for the assist button; the confirm label is left
				// unchanged.
				SetAssist(true);
			}
			else
			{
				// Make sure the assist button is not visible
				SetAssist(false);

				// Kept interactable, but with the inactive sprite, so that a click reaches
				// OnConfirmClick and opens the speed-up panel.
				buttonLabel.interactable = true;
				textLabel.text = LanguageContext.GetScriptLanguageEntry("speed_up_engineer_text");
				buttonLabel.image.sprite = panel.inactiveButtonSprite;
				panel.attentionButtonImage.gameObject.SetActive(true);
			}
		}
		else if (validationResult == StructureValidationResult.EngineersAreBusy)
		{
			// Unlike the already-upgrading case, the instant button stays active while the
			// engineers are busy.
			if (instant)
			{
				ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, buttonLabel);
				string buttonLabelText = upgrading
					? LanguageContext.GetScriptLanguageEntry("build_confirm_instant_upgrade_button")
					: LanguageContext.GetScriptLanguageEntry("build_confirm_instant_build_button");
				textLabel.text = buttonLabelText + " " + TextUtils.DisplayShortenedValue(UpgradeUtils.GetPremiumCurrencyUpgrade(structureType, level));
				panel.premiumCurrencyImage.gameObject.SetActive(true);

			}
			else
			{
				// Make sure the assist button is not visible
				SetAssist(false);

				buttonLabel.interactable = true;
				textLabel.text = LanguageContext.GetScriptLanguageEntry("speed_up_engineer_text");
				buttonLabel.image.sprite = panel.inactiveButtonSprite;
				panel.attentionButtonImage.gameObject.SetActive(true);
			}
		}
		else
		{
			// Covers every validation result not matched above.
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, buttonLabel);
			buttonLabel.image.sprite = panel.disabledButtonSprite;
			string buttonLabelText = upgrading ? LanguageContext.GetScriptLanguageEntry("cannot_be_upgraded") : LanguageContext.GetScriptLanguageEntry("cannot_be_built");
			textLabel.text = buttonLabelText;
			if (instant)
			{
				panel.premiumCurrencyImage.gameObject.SetActive(false);
			}
			else
			{
				SetAssist(false);
				panel.attentionButtonImage.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Keeps the confirm and assist buttons mutually exclusive.
	/// </summary>
	private void SetAssist(bool isActive)
	{
		panel.confirmButton.gameObject.SetActive(!isActive);
		panel.assistButton.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Called silently by RefreshButtons and with sounds by the click handlers, so the display and
	/// the click always agree on the same rules.
	/// </summary>
	public StructureValidationResult ValidateBuild(bool instant, bool playSounds)
	{
		if (upgrading)
		{
			return StructureUtils.ValidateUpgrade(city, structure, instant, playSounds);
		}
		else
		{
			return StructureUtils.ValidateBuild(structureType, slotIdentifier, instant, playSounds);
		}
    }

    /// <summary>
    /// Opens the speed-up panel for the first upgrading structure in the city's list order. It
    /// returns false when none is found, and both callers ignore that result.
    /// </summary>
    private bool ShowSpeedUpPanel()
    {
        List<Structure> structureList = city.GetStructures();

        for (int i = 0; i < structureList.Count; i++)
        {
            Structure structure = structureList[i];
            if (structure.IsUpgrading())
            {
                UIController uiController = UIController.GetUIController();
                uiController.speedUpPanel.Init(structure);
                ActivityManager.Show(uiController.speedUpPanel);
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// The checks run in order: busy or already upgrading opens speed-up, a regular currency
	/// shortfall shows a notification, any other failure only logs, and OK executes the task.
	/// </summary>
	public void OnConfirmClick()
	{
		StructureValidationResult validationResult = ValidateBuild(false, true);
		if (validationResult == StructureValidationResult.EngineersAreBusy
			|| validationResult == StructureValidationResult.AlreadyUpgrading)
		{
			// The window sound plays even when no upgrading structure was found and nothing
			// opened.
			ShowSpeedUpPanel();
			SoundManager.instance.PlayWindowOpenSFX();
			return;
		}
		if (validationResult == StructureValidationResult.NotEnoughCurrency)
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("unable_to_build_text"),
				LanguageContext.GetScriptLanguageEntry("insufficient_build_resources_text"),
				NotificationStyle.Attention, NotificationBoxDisplayType.OnTop, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });

			SoundManager.instance.PlayErrorSFX();
			return;
		}
		if (validationResult != StructureValidationResult.OK)
		{
			LogUtils.LogWarning("Unable to build: " + structureType + " Reason: " + validationResult);
			SoundManager.instance.PlayErrorSFX();
			return;
		}

		BaseTask task = CreateBuildTask(false);
		// Execution is the final gate after validation; a failed task logs the slot and leaves the
		// panel open.
		if (!task.Execute())
		{
			LogUtils.LogWarning("Failed to build: " + structureType + " in slot: " + slotIdentifier);
			SoundManager.instance.PlayErrorSFX();
			return;
		}

		SoundManager.instance.PlayButtonPressSFX();
		if (upgrading)
		{
			// A regular build or upgrade reports a premium cost of 0.
			AnalyticsEventsManager.Get().SendStructureUpgrade(EnumUtils.GetStructureSubtype(structureType), structure.Level + 1, 0);
		}
		else
		{
			AnalyticsEventsManager.Get().SendStructureBuild(EnumUtils.GetStructureSubtype(structureType), 0);
		}
		// Reached only after the task executed successfully.
		ActivityManager.Close();
	}

	/// <summary>
	/// Mirrors OnConfirmClick, except that only a premium shortfall shows a notification. A regular
	/// currency shortfall falls through to the generic warning log here.
	/// </summary>
	public void OnConfirmInstantClick()
	{
		StructureValidationResult validationResult = ValidateBuild(true, true);
		if (validationResult == StructureValidationResult.EngineersAreBusy
			|| validationResult == StructureValidationResult.AlreadyUpgrading)
		{
			ShowSpeedUpPanel();
			SoundManager.instance.PlayWindowOpenSFX();
			return;
		}
		if (validationResult == StructureValidationResult.NotEnoughPremiumCurrency)
		{
			string premiumCurrencyName = MeltaTro.Localization.LanguageContextHelper.GetCurrencyNameFromMold(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency));
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("unable_to_build_text"),
				String.Format(LanguageContext.GetScriptLanguageEntry(notEnoughCurrencyLabel), premiumCurrencyName),
				NotificationStyle.Attention, NotificationBoxDisplayType.OnTop, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });

			SoundManager.instance.PlayErrorSFX();
			return;
		}
		if (validationResult != StructureValidationResult.OK)
		{
			LogUtils.LogWarning(LanguageContext.GetScriptLanguageEntry("unable_to_build_text") + ": " + structureType + " Reason: " + validationResult);
			SoundManager.instance.PlayErrorSFX();
			return;
		}

		BaseTask task = CreateBuildTask(true);
		if (!task.Execute())
		{
			LogUtils.LogWarning("Failed to instant build: " + structureType + " in slot: " + slotIdentifier);
			SoundManager.instance.PlayErrorSFX();
			return;
		}

		SoundManager.instance.PlayBuyPressSFX();
		if (upgrading)
		{
			// Reports the premium cost of the level above the structure's current level.
			AnalyticsEventsManager.Get().SendStructureUpgrade(EnumUtils.GetStructureSubtype(structureType), structure.Level + 1, UpgradeUtils.GetPremiumCurrencyUpgrade(structureType, structure.Level + 1));
		}
		else
		{
			// New builds report the level 1 premium cost, whatever level was passed to Init.
			AnalyticsEventsManager.Get().SendStructureBuild(EnumUtils.GetStructureSubtype(structureType), UpgradeUtils.GetPremiumCurrencyUpgrade(structureType, 1));
		}
		ActivityManager.Close();
	}

	/// <summary>
	/// Requests alliance help on the structure's timer, then swaps the assist button back for the
	/// confirm button.
	/// </summary>
	public void OnAssistClick()
	{
		AllianceHelpRequest.RequestHelp(structure.GetTimer());
		SetAssist(false);
	}

	/// <summary>
	/// The upgrading flag alone picks the task type; the instant flag is passed through to either
	/// task.
	/// </summary>
	private BaseTask CreateBuildTask(bool instant)
	{
		if (upgrading)
		{
			return new UpgradeStructureTask(structure, instant);
		}
		else
		{
			return new BuildStructureTask(structureType, slotIdentifier, instant);
		}
	}

	/// <summary>
	/// Returns the value computed in Init, which is 0 or more when a previous level exists.
	/// </summary>
	public long GetPowerGainReward()
	{
		return powerGain;
	}

	/// <summary>
	/// Adds one reward row for each stat of the target level, then one for each allowance gain, and
	/// returns the number of rows added. It does not clear earlier rows itself.
	/// </summary>
	public int PopulateLevelRewards()
	{
		int totalRows = 0;
		if (levelMold.stats != null)
		{
			for (int i = 0; i < levelMold.stats.Length; i++)
			{
				StatMold stat = levelMold.stats[i];
				GameObject rewardPanel = panel.CreateRewardPanel();
				RewardItemPanel statHandler = rewardPanel.GetComponent<RewardItemPanel>();
				statHandler.Init((Stat)stat);
				totalRows++;
			}
		}

		if (structureAllowanceRewards != null)
		{
			for (int i = 0; i < structureAllowanceRewards.Length; i++)
			{
				StructureAllowanceMold structureAllowanceMold = structureAllowanceRewards[i];
				GameObject structureRewardPanel = panel.CreateStructureRewardPanel();
				RewardBuildingPanel structureHandler = structureRewardPanel.GetComponent<RewardBuildingPanel>();
				structureHandler.SetAllowance(structureAllowanceMold);
				totalRows++;
			}
		}

		return totalRows;
	}

	public void Attach(object data)
	{
		// Casts directly, so data of any other type throws InvalidCastException.
		Attach((BaseConfirmPanel)data);
	}

	/// <summary>
	/// Four structure types get their dedicated info panel, shown without extra setup. Every other
	/// type gets the generic structure panel, populated with the structure (null for a new build)
	/// and its mold.
	/// </summary>
	public void ShowExtendedInfoPopup()
	{
		UIController uiController = UIController.GetUIController();

		if ( structureType == StructureType.SatelliteUplink )
		{
			GameObject infoPanel = uiController.extendedInfoContainer.GetExtendedInfoPanel( structureType );
			SatelliteUplinkExtendedInfoPanel satelliteUplinkExtendedInfoPanel = infoPanel.GetComponent< SatelliteUplinkExtendedInfoPanel >();
			ActivityManager.Show( satelliteUplinkExtendedInfoPanel, PanelType.InfoPopups, false );

		}
		else if ( structureType == StructureType.ShardCondenser )
		{
			GameObject infoPanel = uiController.extendedInfoContainer.GetExtendedInfoPanel( structureType );
			ExtendedInfoShardReactorPanel shardReactorPanel = infoPanel.GetComponent< ExtendedInfoShardReactorPanel >();
			ActivityManager.Show( shardReactorPanel, PanelType.InfoPopups, false );
		}
		else if ( structureType == StructureType.Containment )
		{
			GameObject infoPanel = uiController.extendedInfoContainer.GetExtendedInfoPanel( structureType );
			ExtendedInfoPanelHostileContainment hostileContainmentPanel = infoPanel.GetComponent< ExtendedInfoPanelHostileContainment >();
			ActivityManager.Show( hostileContainmentPanel, PanelType.InfoPopups, false );
		}
		else if ( structureType == StructureType.HeroArmory )
		{
			GameObject infoPanel = uiController.extendedInfoContainer.GetExtendedInfoPanel( structureType );
			ExtendedInfoPanelHeroArmory heroArmoryPanel = infoPanel.GetComponent< ExtendedInfoPanelHeroArmory >();
			ActivityManager.Show( heroArmoryPanel, PanelType.InfoPopups, false );
		}
		else
		{
			GameObject infoPanel = uiController.extendedInfoContainer.GetExtendedInfoPanel( structureType );
			ExtendedInfoPanelStructure enemyControllerPopup = infoPanel.GetComponent< ExtendedInfoPanelStructure >();
			StructureMold structureMold = GetStructureMold();
			enemyControllerPopup.PopulateInfoPanel( structure, structureMold );
			ActivityManager.Show( enemyControllerPopup, PanelType.InfoPopups, false );
		}
	}

	/// <summary>
	/// Prefers the mold of the existing structure and otherwise looks one up by the subtype key of
	/// the structure type.
	/// </summary>
	private StructureMold GetStructureMold()
	{
		if (structure != null)
		{
			return structure.GetMold();
		}
		string structureMoldKey = EnumUtils.GetStructureSubtype(structureType);
		return MoldManager.Get().GetMold<StructureMold>(structureMoldKey);
	}

    public StructureType GetStructureType()
    {
        return structureType;
    }

	/// <summary>
	/// Public entry point to the same guarded refresh that structure events use.
	/// </summary>
	public void RefreshUI()
	{
		Refresh();
	}
}
