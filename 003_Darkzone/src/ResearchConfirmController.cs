/*
 * Drives a confirmation panel for learning or upgrading one research. An Init method works out the
 * research type, subtype and target level, then DoInitLearnResearch reads that level's mold data,
 * fills the header, image and description, and draws the buttons and lists. The panel must be
 * attached with Attach before any Init call, or nothing is set up. While attached, research events
 * call Refresh, which validates again and redraws both the normal and instant buttons and the
 * requirement and reward lists. Confirm clicks validate once more, run an UpgradeResearchTask,
 * send analytics and navigate back; Detach unsubscribes and clears the panel and cached research.
 */
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using System;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Localization;
using MeltaTro.Scene;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Analytics;

public class ResearchConfirmController : MonoBehaviour, IConfirmPanelController
{
	/// <summary>
	/// Set by Attach and nulled by Detach; the refresh and button paths dereference it, so they
	/// rely on Attach having run first.
	/// </summary>
	private BaseConfirmPanel confirmPanel;

	/// <summary>
	/// Applied to the panel background in Attach, with 50 as the second argument.
	/// </summary>
	public Sprite imageBackground;

	public Sprite defaultResearchImage;

	/// <summary>
	/// Each constant is a localization key read through LanguageContext.GetScriptLanguageEntry; the
	/// attribute holds the default text, whose placeholders are filled by string.Format where the
	/// key is used.
	/// </summary>
	[Translate("Research {0} to level {1}?")]
	public const string researchParamLevel = "research_level_param_text";

	[Translate("Research {0}?")]
	public const string researchParamText = "research_with_param_text";

	[Translate("Cannot Research")]
	public const string cannotResearchTag = "research_confirm_cannot_research_button";

	[Translate("Speed Up Research")]
	public const string speedUpResearchButtonTag = "research_confirm_speed_up_research_button";

	/// <summary>
	/// {0} is filled with the shortened premium cost from GetResearchPremiumUpgrade.
	/// </summary>
	[Translate("Instant Research: {0}")]
	public const string instantResearchTag = "research_confirm_instant_research_button";

	[Translate("Unable to research")]
	public const string cannotResearchTitleTag = "research_confirm_cannot_research_title";

	/// <summary>
	/// {0} is filled with the premium currency's display name in OnConfirmInstantClick.
	/// </summary>
	[Translate("You do not have enough {0} to perform this research.")]
	public const string cannotResearchMessageCurrencyTag = "research_confirm_inadequate_currency_message";

	/// <summary>
	/// Target level being confirmed, not the owned level; it drives the mold lookup, the timer text
	/// and the premium cost.
	/// </summary>
	private int level;

	private MeltaTro.Data.City city;

	private ResearchType researchType;

    /// <summary>
    /// Assigned only by InitUpgradeResearch and cleared by Detach; CreateResearchTask, the assist
    /// button and the extended info panels use it when it is set.
    /// </summary>
    private MeltaTro.Data.Research research;

	/// <summary>
	/// Mold data for the target level; it supplies the requirements, costs, reward, stats and power
	/// used by the lists and rewards.
	/// </summary>
	private BelsaNex.ClientUnity.Data.ResearchLevelMold levelMold;

	/// <summary>
	/// Power added by reaching the target level, computed in DoInitLearnResearch.
	/// </summary>
	private long powerGain;

	private PlayerDisplayStatsType playerDisplayStatType;

    /// <summary>
    /// Stores the owned research before delegating, so the later task upgrades that object; the
    /// target is one above its level, e.g. level 4 confirms level 5.
    /// </summary>
    public void InitUpgradeResearch(City city, MeltaTro.Data.Research research, PlayerDisplayStatsType playerDisplayStatType)
	{
        this.research = research;
		this.playerDisplayStatType = playerDisplayStatType;
        this.InitLearnResearch(city, research.Subtype, research.Level + 1, playerDisplayStatType);
	}

	/// <summary>
	/// Turns the subtype string into its enum so DoInitLearnResearch receives both forms.
	/// </summary>
	public void InitLearnResearch(City city, string subtype, int level, PlayerDisplayStatsType playerDisplayStatType)
	{
		ResearchType researchType = EnumUtils.GetResearchType(subtype);
		this.DoInitLearnResearch(city, researchType, subtype, level, playerDisplayStatType);
	}

	/// <summary>
	/// Turns the enum into its subtype string; it is the counterpart of the string overload above.
	/// </summary>
	public void InitLearnResearch(City city, ResearchType researchType, int level, PlayerDisplayStatsType playerDisplayStatType)
	{
		string researchSubtype = EnumUtils.GetResearchSubtype(researchType);
		this.DoInitLearnResearch(city, researchType, researchSubtype, level, playerDisplayStatType);
    }

	private void DoInitLearnResearch(City city, ResearchType researchType, string subtype, int level, PlayerDisplayStatsType playerDisplayStatType)
	{
		MeltaTro.Data.Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
		// With no current player, the call returns silently and keeps whatever state an earlier
		// call left.
		if (currentPlayer == null)
		{
			return;
		}
		// Attach has to come before Init; without a panel the state fields are not set at all.
		if (this.confirmPanel == null)
		{
			LogUtils.LogError("ResearchConfirmController.DoInitLearnResearch() confirmPanel is null");
			return;
		}
		this.city = city;
		this.researchType = researchType;
		this.level = level;
		this.playerDisplayStatType = playerDisplayStatType;
        this.confirmPanel.selectedBackgroundImage.rectTransform.sizeDelta = new Vector2(200f, 200f);
        // The mold is looked up under the "research" category by subtype, and the target level's
        // entry is kept for the lists and the reward panels.
        BelsaNex.ClientUnity.Data.ResearchMold mold = BelsaNex.ClientUnity.Data.MoldManager.Get().GetMold<BelsaNex.ClientUnity.Data.ResearchMold>("research", subtype);
		this.levelMold = mold.GetLevelAt(level);
		// The previous level's entry is used only for the power difference below.
		BelsaNex.ClientUnity.Data.ResearchLevelMold levelAt = mold.GetLevelAt(level - 1);
		// Example: target power 1200 and previous 1000 give 200. With no previous entry the full
		// target power counts, and Max turns a drop such as 800 after 1000 into 0.
		this.powerGain = ((levelAt == null) ? this.levelMold.power : System.Math.Max(this.levelMold.power - levelAt.power, 0));
		string researchNameFromMold = LanguageContextHelper.GetResearchNameFromMold(subtype);
        MeltaTro.Data.Research research = BelsaNex.ClientUnity.Data.CommonCollectionExtensions.Get<MeltaTro.Data.Research>(currentPlayer.GetResearch(), subtype);
		// A player who does not own the research gets the plain "Research {0}?" title. Otherwise
		// the title shows the owned level plus one, read from the player's data rather than from
		// this.level.
		if (research == null)
		{
			this.confirmPanel.headerPanel.SetTitle(string.Format(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.researchParamText, null), researchNameFromMold));
        }
		else
		{
			int currentLevel = research.GetLevel();
			this.confirmPanel.headerPanel.SetTitle(string.Format(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.researchParamLevel, null), researchNameFromMold, currentLevel + 1));
		}
		this.confirmPanel.selectedItemImage.sprite = SpriteUtils.GetSprite(researchType);
		this.confirmPanel.selectedItemImage.rectTransform.sizeDelta = new Vector2(0f, 0f);
		this.confirmPanel.descriptionText.text = MeltaTro.Scene.GameScene.GetResearchDescription(researchType);
		// The buttons and timer are drawn first, then the requirement and reward lists, the same
		// order Refresh uses.
		this.RefreshMainPanel();
		this.RefreshLists();
	}

	/// <summary>
	/// Each Attach adds one ResearchEvent handler and each Detach removes one, so the calls should
	/// be paired to avoid duplicate refreshes.
	/// </summary>
	public void Attach(BaseConfirmPanel panel)
	{
		this.confirmPanel = panel;
		panel.SetBackgroundImage(this.imageBackground, 50f);
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.ResearchEvent += OnResearchEvent;
		}
	}

	public void Detach()
	{
		// After this, a research event that is still raised is dropped by Refresh's null check.
		this.confirmPanel = null;
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.ResearchEvent -= OnResearchEvent;
		}
		this.research = null;
	}

	private void OnResearchEvent(object sender, EventArgs e)
	{
		ResearchEventArgs researchEventArgs = (ResearchEventArgs)e;
		// Only AddResearch and ResearchCompleted redraw the panel; other research event types are
		// ignored.
		if (researchEventArgs.EventType == ResearchEventType.AddResearch || researchEventArgs.EventType == ResearchEventType.ResearchCompleted)
		{
			this.Refresh();
		}
	}

	private void Refresh()
	{
		// Skips the redraw when the controller is detached or the panel object itself is inactive
		// (activeSelf, not activeInHierarchy).
		if (this.confirmPanel == null || !this.confirmPanel.gameObject.activeSelf)
		{
			return;
		}
		this.RefreshMainPanel();
		this.RefreshLists();
	}

	private void RefreshLists()
	{
        MeltaTro.Data.Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
		if (currentPlayer == null)
		{
			return;
		}
		// The list is cleared first so that repeated refreshes replace entries instead of adding
		// to them.
		this.confirmPanel.ClearList();
		this.confirmPanel.PopulateRequirements(currentPlayer, this.city, this.levelMold.requirements, this.levelMold.costs);
		this.confirmPanel.PopulateRewards(this.levelMold.reward);
    }

	private void RefreshMainPanel()
	{
		// The normal button is drawn before the instant one. Several instant branches call
		// SetAssist(false), so the instant pass decides last whether the confirm or the assist
		// button is shown.
		this.RefreshButtons(false);
		this.RefreshButtons(true);
		string upgradeTimeText = UpgradeUtils.GetUpgradeTimeText(this.researchType, this.level);
		this.confirmPanel.timerText.text = upgradeTimeText;
	}

	/// <summary>
	/// Validates for either the normal or the instant button and sends the result to one of five
	/// handlers that set interactable, sprite, text and icons.
	/// </summary>
	private void RefreshButtons(bool instant)
	{
		MeltaTro.Data.Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
		if (currentPlayer == null)
		{
			return;
		}
		// The same flag picks both the text and the button, so each pass touches only one of the
		// two confirm buttons.
		Text buttonText = instant ? this.confirmPanel.confirmInstantText : this.confirmPanel.confirmText;
		if (buttonText == null)
		{
			LogUtils.LogError("ResearchConfirmController - buttonText is null");
			return;
		}
		Button button = instant ? this.confirmPanel.confirmInstantButton : this.confirmPanel.confirmButton;
		if (button == null)
		{
			LogUtils.LogError("ResearchConfirmController - button is null");
			return;
		}
		// Passes false for playSounds, while the click handlers pass true.
		ResearchValidationResult researchValidationResult = this.ValidateResearch(instant, false);
		// These three results share one look: a disabled button with "Cannot Research" on the
		// instant side and the plain research label on the normal side.
		if (researchValidationResult == ResearchValidationResult.RequirementsNotMet || researchValidationResult == ResearchValidationResult.UnableToResearch || researchValidationResult == ResearchValidationResult.UpgradeLevelReached)
		{
			this.RefreshButtonsPrerequisitesNotAcquired(button, buttonText, instant);
		}
		else if (researchValidationResult == ResearchValidationResult.NotEnoughCurrency)
		{
			this.RefreshButtonsNotEnoughCurrency(button, buttonText, instant);
		}
		else if (researchValidationResult == ResearchValidationResult.AlreadyUpgrading)
		{
			this.RefreshButtonsAlreadyUpgrading(button, buttonText, instant);
		}
		else if (researchValidationResult == ResearchValidationResult.ResearchInProgress)
		{
			this.RefreshButtonsResearchInProgress(button, buttonText, instant);
		}
		else
		{
			this.RefreshButtonsCanResearch(button, buttonText, instant);
		}
    }

	/// <summary>
	/// Disables the button and, depending on the side, hides the premium currency icon or the
	/// attention icon.
	/// </summary>
	private void RefreshButtonsPrerequisitesNotAcquired(Button button, Text buttonText, bool instant)
	{
        button.interactable = false;
        button.image.sprite = this.confirmPanel.disabledButtonSprite;
		if (instant)
		{
			buttonText.text = LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.cannotResearchTag, null);
            this.confirmPanel.premiumCurrencyImage.gameObject.SetActive(false);
        }
		else
		{
			this.SetAssist(false);
            string upgradeTimeText = UpgradeUtils.GetUpgradeTimeText(this.researchType, this.level);
			buttonText.text = LanguageContext.GetScriptLanguageEntry("research_text", null) + " (" + upgradeTimeText + ")";
            this.confirmPanel.attentionButtonImage.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// The instant button stays usable and shows the premium price even though the regular costs
	/// are not met, while the normal button is disabled.
	/// </summary>
	private void RefreshButtonsNotEnoughCurrency(Button button, Text buttonText, bool instant)
	{
		MeltaTro.Data.Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
		UpgradeUtils.ValidateCosts(currentPlayer, ((ResearchLevel)this.levelMold).GetUpgradeCosts(), false, 1L);
		if (instant)
		{
            button.interactable = true;
            button.image.sprite = this.confirmPanel.activeButtonSprite;
			buttonText.color = Color.white;
			buttonText.text = string.Format(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.instantResearchTag, null), this.GetResearchPremiumUpgrade(this.researchType, this.level));
            confirmPanel.premiumCurrencyImage.gameObject.SetActive(true);
        }
		else
		{
            this.SetAssist(false);
            button.interactable = false;
			string upgradeTimeText = UpgradeUtils.GetUpgradeTimeText(this.researchType, this.level);
			buttonText.text = LanguageContext.GetScriptLanguageEntry("research_text", null) + " (" + upgradeTimeText + ")";
            button.image.sprite = this.confirmPanel.disabledButtonSprite;
            this.confirmPanel.attentionButtonImage.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// On the instant side the button is disabled through ButtonUtils but still shows the price. On
	/// the normal side it becomes either the assist button or a speed-up button.
	/// </summary>
	private void RefreshButtonsAlreadyUpgrading(Button button, Text buttonText, bool instant)
	{
		if (instant)
		{
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, button);
			buttonText.color = Color.white;
			buttonText.text = string.Format(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.instantResearchTag, null), this.GetResearchPremiumUpgrade(this.researchType, this.level));
            this.confirmPanel.premiumCurrencyImage.gameObject.SetActive(true);
        }
		else
		{
            MeltaTro.Data.Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
			// Assist needs an alliance and the cached research with a timer that allows alliance
			// help, so it only appears after InitUpgradeResearch.
			if (currentPlayer.HasAlliance() && this.research != null && this.research.GetTimer() != null && this.research.GetTimer().IsAllianceHelpAllowed())
			{
				this.SetAssist(true);
			}
			else
			{
				this.SetAssist(false);
                button.interactable = true;
				buttonText.text = LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.speedUpResearchButtonTag, null);
                button.image.sprite = this.confirmPanel.inactiveButtonSprite;
                this.confirmPanel.attentionButtonImage.gameObject.SetActive(true);
            }
		}
	}

	/// <summary>
	/// Both buttons stay usable: the instant one shows the premium price and the normal one offers
	/// speed-up with the attention icon shown.
	/// </summary>
	private void RefreshButtonsResearchInProgress(Button button, Text buttonText, bool instant)
	{
		if (instant)
		{
            button.interactable = true;
            button.image.sprite = this.confirmPanel.activeButtonSprite;
			buttonText.color = Color.white;
			buttonText.text = string.Format(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.instantResearchTag, null), this.GetResearchPremiumUpgrade(this.researchType, this.level));
            this.confirmPanel.premiumCurrencyImage.gameObject.SetActive(true);
        }
		else
		{
            this.SetAssist(false);
            button.interactable = true;
			buttonText.text = LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.speedUpResearchButtonTag, null);
            button.image.sprite = this.confirmPanel.inactiveButtonSprite;
            this.confirmPanel.attentionButtonImage.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Both buttons are enabled with the active sprite. The normal one shows the research label
	/// plus time, and the instant one shows the premium price.
	/// </summary>
	private void RefreshButtonsCanResearch(Button button, Text buttonText, bool instant)
	{
        button.interactable = true;
        button.image.sprite = this.confirmPanel.activeButtonSprite;
		buttonText.color = Color.white;
		if (!instant)
		{
			string upgradeTimeText = UpgradeUtils.GetUpgradeTimeText(this.researchType, this.level);
			buttonText.text = LanguageContext.GetScriptLanguageEntry("research_text", null) + " (" + upgradeTimeText + ")";
            this.confirmPanel.attentionButtonImage.gameObject.SetActive(false);
        }
		else
		{
            this.SetAssist(false);
            buttonText.text = string.Format(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.instantResearchTag, null), this.GetResearchPremiumUpgrade(this.researchType, this.level));
            this.confirmPanel.premiumCurrencyImage.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// The confirm and assist buttons are shown one at a time; true shows assist and hides confirm.
	/// </summary>
	private void SetAssist(bool isActive)
	{
        this.confirmPanel.confirmButton.gameObject.SetActive(!isActive);
        this.confirmPanel.assistButton.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Formats the premium cost from UpgradeUtils for this type and level with
	/// TextUtils.DisplayShortenedValue, for use in button labels.
	/// </summary>
	private string GetResearchPremiumUpgrade(ResearchType type, int level)
	{
		long premiumCurrencyResearch = UpgradeUtils.GetPremiumCurrencyResearch(type, level);
		return TextUtils.DisplayShortenedValue(premiumCurrencyResearch);
	}

	/// <summary>
	/// Upgrades the cached research object when there is one, otherwise starts a task by subtype
	/// for a research the player may not own yet.
	/// </summary>
	private BelsaNex.ClientUnity.Data.Task.BaseTask CreateResearchTask(bool instant)
	{
		if (this.research != null)
		{
            return new UpgradeResearchTask(this.research, instant);
        }
        string researchSubtype = EnumUtils.GetResearchSubtype(this.researchType);
		return new UpgradeResearchTask(researchSubtype, instant);
	}

	/// <summary>
	/// Returns the value computed in DoInitLearnResearch; it is 0 before any Init call.
	/// </summary>
	public long GetPowerGainReward()
	{
		return this.powerGain;
	}

	/// <summary>
	/// Creates one reward panel per stat in the target level's mold and returns how many were
	/// created, or 0 when the mold has no stats.
	/// </summary>
	public int PopulateLevelRewards()
	{
		int rewardCount = 0;
		if (this.levelMold.stats != null)
		{
			foreach (MeltaTro.Data.Stat item in this.levelMold.stats)
			{
				GameObject rew = this.confirmPanel.CreateRewardPanel();
				RewardItemPanel rewardItemPanel = rew.GetComponent<RewardItemPanel>();
				rewardItemPanel.Init(item);
				rewardCount++;
			}
		}
		return rewardCount;
	}

	public void OnConfirmClick()
	{
        // When any research is currently upgrading, not necessarily this one, the click opens the
        // speed-up panel for that research instead of starting a new one.
        MeltaTro.Data.Research currentResearch = ResearchUtils.GetCurrentResearch();
		if (currentResearch != null && currentResearch.IsUpgrading())
		{
			this.ShowSpeedUpPanel(currentResearch);
			return;
		}
		// Validates again on click with sounds enabled, because state may have changed since the
		// buttons were last drawn.
		ResearchValidationResult researchValidationResult = this.ValidateResearch(false, true);
		if (researchValidationResult != ResearchValidationResult.CanResearch)
		{
			LogUtils.LogWarning("Unable to research: " + this.researchType + " Reason: " + researchValidationResult);
			return;
		}
        BelsaNex.ClientUnity.Data.Task.BaseTask baseTask = this.CreateResearchTask(false);
		if (!baseTask.Execute())
		{
			LogUtils.LogWarning("Failed to research: " + this.researchType);
		}
		else
		{
			// A normal research is reported with 0 premium spent, and the confirmation panel is
			// closed by going back.
			AnalyticsEventsManager.Get().SendResearch(EnumUtils.GetResearchSubtype(this.researchType), this.level, 0L);
            ActivityManager.Back();
		}
	}

	private void ShowSpeedUpPanel(MeltaTro.Data.Research research)
	{
		UIController uIController = UIController.GetUIController();
		uIController.speedUpPanel.Init(research);
		ActivityManager.Show(uIController.speedUpPanel, true);
	}

	/// <summary>
	/// A shortage of premium currency is the one failure shown to the player as a notification;
	/// other failures are only logged.
	/// </summary>
	public void OnConfirmInstantClick()
	{
        ResearchValidationResult researchValidationResult = this.ValidateResearch(true, true);
		if (researchValidationResult == ResearchValidationResult.NotEnoughPremiumCurrency)
		{
			string currencyNameFromMold = LanguageContextHelper.GetCurrencyNameFromMold(EnumUtils.GetCurrencyKey(MeltaTro.Data.Currency.PremiumCurrency));
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.cannotResearchTitleTag, null), string.Format(LanguageContext.GetScriptLanguageEntry(ResearchConfirmController.cannotResearchMessageCurrencyTag, null), currencyNameFromMold), NotificationStyle.Attention, default(NotificationBoxDisplayType), new NotificationButtonStyle[]
			{
				NotificationButtonStyle.DefaultButtonOk
			});
		}
		else if (researchValidationResult != ResearchValidationResult.CanResearch)
		{
			LogUtils.LogWarning("Unable to research: " + this.researchType + " Reason: " + researchValidationResult);
		}
		else
		{
            BelsaNex.ClientUnity.Data.Task.BaseTask baseTask = this.CreateResearchTask(true);
            if (!baseTask.Execute())
            {
                LogUtils.LogWarning("Failed to instant research: " + this.researchType);
            }
            else
            {
                // The premium cost is computed again for analytics from the same type and level as
                // the button label.
                AnalyticsEventsManager.Get().SendResearch(EnumUtils.GetResearchSubtype(researchType), level, UpgradeUtils.GetPremiumCurrencyResearch(researchType, level));
                ActivityManager.Back();
            }
		}
	}

	public void OnAssistClick()
	{
		// Uses the cached research's timer; the assist button is only shown when that research and
		// timer exist (see RefreshButtonsAlreadyUpgrading).
		AllianceHelpRequest.RequestHelp(this.research.GetTimer());
		// Puts the normal confirm button back after the help request.
		this.SetAssist(false);
    }

    private ResearchValidationResult ValidateResearch(bool instant, bool playSounds)
    {
        // Validation is keyed only by research type; this.level is not passed.
        return ResearchUtils.ValidateUpgrade(researchType, instant, playSounds);
    }

	/// <summary>
	/// Chooses the info panel by specific research types first, then by the display stat type,
	/// falling back to the single-stat panel.
	/// </summary>
	public void ShowExtendedInfoPopup()
	{
		UIController uIController = UIController.GetUIController();
		if (this.researchType == ResearchType.scout_building_1)
		{
			ScoutingExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<ScoutingExtendedInfoPanel>(this.researchType);
			ActivityManager.Show(extendedInfoPanel, PanelType.NormalPanel, false);
		}
		else if (this.researchType == ResearchType.special_trade_tax_reduction)
		{
			TradeTaxReductionExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<TradeTaxReductionExtendedInfoPanel>(this.researchType);
			if (extendedInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			extendedInfoPanel.PopulateInfoPanel(this.research, this.researchType);
			ActivityManager.Show(extendedInfoPanel, PanelType.NormalPanel, false);
		}
		else if (this.researchType == ResearchType.drone_power_cell_1 || this.researchType == ResearchType.drone_power_cell_2)
		{
			DronePowerCellExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<DronePowerCellExtendedInfoPanel>(this.researchType);
			if (extendedInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			extendedInfoPanel.PopulateInfoPanel(this.research, this.researchType);
			ActivityManager.Show(extendedInfoPanel, PanelType.NormalPanel, false);
		}
		else if (this.researchType == ResearchType.specialized_mech_attack || this.researchType == ResearchType.specialized_mech_defense || this.researchType == ResearchType.specialized_mech_health || this.researchType == ResearchType.specialized_prototype_attack || this.researchType == ResearchType.specialized_prototype_defense || this.researchType == ResearchType.specialized_prototype_health || this.researchType == ResearchType.specialized_alien_attack || this.researchType == ResearchType.specialized_alien_defense || this.researchType == ResearchType.specialized_alien_health)
		{
			SpecializedUnitsResearchExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<SpecializedUnitsResearchExtendedInfoPanel>(this.researchType);
			if (extendedInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			extendedInfoPanel.PopulateInfoPanel(this.research, this.researchType);
			ActivityManager.Show(extendedInfoPanel, PanelType.NormalPanel, false);
		}
		else if (this.playerDisplayStatType == PlayerDisplayStatsType.attack_stats || this.playerDisplayStatType == PlayerDisplayStatsType.no_display_stat)
		{
			// attack_stats uses the research panel with stats, and no_display_stat uses the panel
			// without stats.
			GameObject original = null;
			if (this.playerDisplayStatType == PlayerDisplayStatsType.attack_stats)
			{
				original = uIController.extendedInfoContainer.GetResearchPanel();
			}
			else
			{
				original = uIController.extendedInfoContainer.GetResearchPanelNoStats();
			}
			ResearchExtendedInfoPanel researchExtendedInfoPanel = original.GetComponent<ResearchExtendedInfoPanel>();
			if (researchExtendedInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			researchExtendedInfoPanel.PopulateInfoPanel(this.research, this.researchType);
			ActivityManager.Show(researchExtendedInfoPanel, PanelType.NormalPanel, false);
		}
		else
		{
			GameObject original = uIController.extendedInfoContainer.GetResearchPanelSingle();
			ResearchExtendedInfoPanelSingle researchExtendedInfoPanelSingle = original.GetComponent<ResearchExtendedInfoPanelSingle>();
			if (researchExtendedInfoPanelSingle == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
            // This branch reads the player's research by subtype again, so it finds owned research
            // even when this.research was never set.
            MeltaTro.Data.Research research = BelsaNex.ClientUnity.Data.CommonCollectionExtensions.Get<MeltaTro.Data.Research>(MeltaTro.Data.Player.GetCurrentPlayer().GetResearch(), EnumUtils.GetResearchSubtype(this.researchType));
			researchExtendedInfoPanelSingle.PopulateInfoPanel(research, this.researchType, this.playerDisplayStatType);
			ActivityManager.Show(researchExtendedInfoPanelSingle, PanelType.NormalPanel, false);
		}
	}

	public ResearchType GetResearchType()
	{
		return this.researchType;
	}

	/// <summary>
	/// Entry point for the panel interface; data is cast to BaseConfirmPanel, and the cast throws
	/// if it is another type.
	/// </summary>
	public void Attach(object data)
	{
		this.Attach((BaseConfirmPanel)data);
	}

	/// <summary>
	/// Public entry to Refresh, with the same checks for a detached or inactive panel.
	/// </summary>
	public void RefreshUI()
	{
		this.Refresh();
	}
}
