/*
 * Shows the countdown until the player's hero returns and offers two instant revives, one paid in
 * premium currency and one in alliance currency, each priced from the seconds left. OnEnable reads
 * the hero, fills the timer, avatar and price labels, styles both buttons by affordability, then
 * starts a once-a-second refresh. The refresh recomputes the time and the button styles, and
 * closes the activity when the countdown reaches zero; OnDisable stops it. Either button builds a
 * revive task for the cached hero and goes back on success or shows an error.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Data.Task;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.UI;


public class HeroRevivePanel : WindowPanel
{

	[Translate("Revive Failed To Execute")]
	public const string messageTag = "error_hero_revive_message";

	public Text remainingTime;

	/// <summary>
	/// Set in OnEnable; the per-second refresh and the revive task read this cached hero rather
	/// than fetching it again.
	/// </summary>
	Hero hero;
	public Image heroAvatar;

	// Shared Player Instant Revive Button Variables
	public Button instantReviveShardButton;
	public Text instantReviveShardLabel;

	// Shared Alliance Instant Revive Button Variables
	public Button instantReviveAllianceCreditButton;
	public Text instantReviveAllianceCreditLabel;

	public void Awake()
	{
	    // Awake runs once per component, so these listeners are not stacked again each time the
	    // panel is re-enabled.
	    instantReviveShardButton.onClick.AddListener(OnHeroReviveShards);
	    instantReviveAllianceCreditButton.onClick.AddListener(OnHeroReviveCredits);
	}

	public void OnEnable()
	{
		// Grab Player info and Hero
		Player playerData = Player.GetCurrentPlayer();
		Hero heroData = playerData.GetHero();
		hero = heroData;

		// Grab the time left
		long returnTime = heroData.ReturnTime;
		// Remaining seconds are the return timestamp minus the server clock: a return time of 1000
		// with a server time of 940 gives 60. The result is zero or negative once the hero is
		// back.
		long timeSeconds = returnTime - TimerManager.GetServerTimeSeconds();
		this.remainingTime.text = TimeUtils.GetTimeDurationText(timeSeconds);

		// Get the hero's avatar to display it
		HeroAvatarType avatarType = heroData.GetAvatar();

		this.heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(avatarType));

		// Get cost and set labels
		long premiumCost = CostUtils.GetTimeCost(timeSeconds);
		// Price labels are written only here, with costs derived from the seconds left. The
		// refresh recomputes costs only to restyle the buttons, so the label text keeps its
		// opening value.
		this.instantReviveShardLabel.text = LanguageContext.GetScriptLanguageEntry("instant_revive_button") + " " + premiumCost;

		long allianceCost = CostUtils.GetTimeAllianceCost(timeSeconds);
		this.instantReviveAllianceCreditLabel.text = LanguageContext.GetScriptLanguageEntry("instant_revive_button") + " " + TextUtils.DisplayShortenedValue(allianceCost);

	    // Refresh button states
	    ButtonType shardButtonType = playerData.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), premiumCost) ? ButtonType.gray : ButtonType.dark_gray;
        ButtonUtils.ChangeButtonType(shardButtonType, instantReviveShardButton);
	    ButtonType allianceButtonType = playerData.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(CurrencyType.Alliance), allianceCost) ? ButtonType.gray : ButtonType.dark_gray;
        ButtonUtils.ChangeButtonType(allianceButtonType, instantReviveAllianceCreditButton);

	    // The IsInvoking guard stops a second schedule from being added. A delay of 0 makes the
	    // first refresh run at once, then once every second.
	    if (!IsInvoking("RefreshReviveTimerAndCost")) InvokeRepeating("RefreshReviveTimerAndCost", 0, 1);
    }

	public void OnDisable()
	{
		// Stops the timer while hidden; OnEnable starts it again.
		CancelInvoke("RefreshReviveTimerAndCost");
	}

    private void RefreshReviveTimerAndCost() {
        var playerData = Player.GetCurrentPlayer();
        long returnTime = hero.ReturnTime;
        long timeSeconds = returnTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();
        this.remainingTime.text = TimeUtils.GetTimeDurationText(timeSeconds);
        // Cancelling before closing means no further ticks run on the panel as it closes.
        if (timeSeconds <= 0 && IsInvoking("RefreshReviveTimerAndCost")) {
            CancelInvoke("RefreshReviveTimerAndCost");
            OnCloseButtonClick();
            return;
        }

	    long premiumCost = CostUtils.GetTimeCost(timeSeconds);
	    ButtonType shardButtonType = playerData.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), premiumCost) ? ButtonType.gray : ButtonType.dark_gray;
        ButtonUtils.ChangeButtonType(shardButtonType, instantReviveShardButton);

	    long allianceCost = CostUtils.GetTimeAllianceCost(timeSeconds);
	    shardButtonType = playerData.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(CurrencyType.Alliance), allianceCost) ? ButtonType.gray : ButtonType.dark_gray;
        ButtonUtils.ChangeButtonType(shardButtonType, instantReviveAllianceCreditButton);
    }

    #region HeroRevive Button Methods

	// Input for Shard Revive
	void OnHeroReviveShards()
	{
		OnHeroReviveInstantButtonPress(Currency.PremiumCurrency);
	}

	//Input for Alliance Revive
	void OnHeroReviveCredits()
	{
		OnHeroReviveInstantButtonPress(CurrencyType.Alliance);
	}

	/// <summary>
	/// Method called when pressing HeroRevive buttons of either kind
	/// </summary>
	/// <param name="currencyType">Currency used to pay for the instant revive.</param>
	void OnHeroReviveInstantButtonPress(CurrencyType currencyType)
	{

		// Execute returning false means the task did not start; the player then sees the localized
		// message keyed by messageTag.
		BaseTask heroReviveTask = new HeroReviveTask(hero, currencyType);

		if (heroReviveTask.Execute())
		{
			ActivityManager.Back();
		}
		else
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(messageTag),
				NotificationStyle.Error);
		}
	}

	#endregion


	public void OnBackButtonClick()
	{
		ActivityManager.Back();
	}

	public void OnCloseButtonClick()
	{
		ActivityManager.Close();
	}

	public override bool BlockInput() { return true; }
}
