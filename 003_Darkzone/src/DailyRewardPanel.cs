/*
 * Shows the daily login reward popup and lets the player double the reward by watching a rewarded
 * video. Show sends retention events at certain login counts kept in PlayerPrefs and renders the
 * reward once. ShowReward picks the hero XP, currency or item presentation and then adds the VIP
 * points line. OnEnable resets the buttons to the watch-or-decline state and subscribes to
 * IronSource video events, which OnDisable removes. A rewarded callback for the double-reward
 * placement re-renders with multiplier 2, sets isDoubled and animates. OnCollectClick then
 * executes the collect task once, or twice when doubled.
 */
using System;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using DG.Tweening;
using UnityEngine.UI;
using Facebook.Unity;
using MeltaTro.Analytics;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Localization.Translate;

public class DailyRewardPanel : WindowPanel {
	public Image        rewardImage;
	public Image        rewardGlow;
	public Text		    headerLabel;
	public Text 	    dailyRewardLabel;
	public Text		    VIPRewardLabel;
	public Text		    doubleRewardLabel;
	public Button		collectButton;
	public Button 		noThanksButton;
	public Button		watchVideoButton;

	public GameObject   watchVideoPanel;
	public GameObject   noVideoPanel;

	/// <summary>
	/// Blue glow for XP, items and ordinary currency; purple for the premium currency.
	/// </summary>
	private Color itemGlow = new Color (77f/255f, 121f/255f, 179f/255f);
	private Color premiumGlow = new Color (149f/255f, 83f/255f, 1f);

	[Translate("DAILY LOGIN REWARD - DAY {0}!", false)] public const string headerTag       = "daily_reward_header";
	[Translate("+ {0} VIP Points", false)] public const string vipRewardTag    = "daily_reward_vip_reward_label";
	[Translate("Watch a short video to double your daily reward?", false)] public const string watchVideoTag   = "daily_reward_watch_video_label";
	[Translate("Reward DOUBLED!", false)] public const string rewardDoubledTag = "daily_reward_reward_doubled_label";
	[Translate("Sorry, no video was available!", false)] public const string noVideoAvailable = "daily_reward_no_video_available";

	/// <summary>
	/// PlayerPrefs key for a login counter; Show reads it with a default of 1 and increments it.
	/// </summary>
	public static readonly string playerPrefDaysLoggedIn = "DaysLoggedIn";

	/// <summary>
	/// Punch and shine timing for AnimateReward: the shine takes half of the 0.6 s punch (0.3 s),
	/// so its brighten and restore halves together span the whole punch.
	/// </summary>
	private static Vector3   PunchScale     = new Vector3(1.01f, 1.01f, 1.01f);
	private static float     PunchDuration  = 0.6f;
	private static float     ShineDuration  = (PunchDuration) * 0.5f;

	/// <summary>
	/// The reward passed to Show, kept so the video callback can render it again doubled.
	/// </summary>
	private Reward reward;

	/// <summary>
	/// Set only after a successful double-reward video; it makes OnCollectClick execute the collect
	/// task a second time. OnEnable resets it.
	/// </summary>
	private bool isDoubled;

	public void Start()
	{
		// Create a unique material
		Material m = Material.Instantiate(rewardImage.material);
		// Without its own instance, AnimateReward's DOFloat calls on _Sat and _Val would change
		// the material shared by other images.
		rewardImage.material = m;
	}

	public void Show(Reward reward)
	{
		this.reward = reward;
		// The reward index is zero-based, so the header's day number adds one.
		int rewardDay = Player.GetCurrentPlayer().GetDailyRewardIndex() + 1;

		int daysLoggedIn = PlayerPrefs.GetInt (playerPrefDaysLoggedIn, 1);

		// Only the exact counts 7, 14, 30 and 90 send Adjust retention events; 14 and 30 also log
		// a Facebook app event when the SDK is initialized.
		if (daysLoggedIn == 7) {
			UAManager.SendAdjustEvent (AdjustToken.retention7);
		} else if (daysLoggedIn == 14) {
			if (FB.IsInitialized) {
				FB.LogAppEvent ("14_days_logged_in");
			}
			UAManager.SendAdjustEvent (AdjustToken.retention14);
		} else if (daysLoggedIn == 30) {
			if (FB.IsInitialized) {
				FB.LogAppEvent ("30_days_logged_in");
			}
			UAManager.SendAdjustEvent (AdjustToken.retention30);
		} else if (daysLoggedIn == 90) {
			UAManager.SendAdjustEvent (AdjustToken.retention90);
		}


		headerLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(headerTag), rewardDay);
		// The first render is undoubled; the video callback calls ShowReward again with 2.
		ShowReward(reward, 1);

		// Each Show call adds one, and the counter stops growing once it reaches 100.
		if (daysLoggedIn < 100) {
			PlayerPrefs.SetInt (playerPrefDaysLoggedIn, daysLoggedIn + 1);
		}
	}

	/// <summary>
	/// Precedence is hero XP, then currency, then item; a reward with none of these leaves the
	/// previous image and text in place. The VIP line is always given multiplier 1.
	/// </summary>
	public void ShowReward(Reward reward, int multiplier) {
		if (reward.HeroXpGain > 0)
		{
			AddHeroExpReward(reward, multiplier);
		}
		else if (reward.GetCurrencies() != null && reward.GetCurrencies().Count > 0)
		{
			AddCurrencyReward(reward, multiplier);
		}
		else if (reward.GetItems() != null && reward.GetItems().Count > 0)
		{
			AddItemReward(reward, multiplier);
		}

		AddVIPPoints (1);
	}

	/// <summary>
	/// Every opening starts in the offer state: watch and decline are visible, and collect stays
	/// hidden until a video pays out.
	/// </summary>
	public void OnEnable () {
		isDoubled = false;

		watchVideoPanel.SetActive (true);
		noVideoPanel.SetActive (false);

		watchVideoButton.gameObject.SetActive (true);
		noThanksButton.gameObject.SetActive (true);

		collectButton.gameObject.SetActive (false);

		doubleRewardLabel.text = LanguageContext.GetScriptLanguageEntry (watchVideoTag);

		// Subscribed here and removed in OnDisable, so a reopened panel holds a single handler and
		// a closed one ignores video events.
		IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoShowFailEvent;
	}

	public void OnDisable() {
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoShowFailEvent;
	}

	/// <summary>
	/// Replaces the offer area with the no-video panel and shows a notification; the error code is
	/// logged only when an error object is passed.
	/// </summary>
	public void OnRewardedVideoShowFailEvent(IronSourceError error)
	{
		NotificationBox.Show (LanguageContext.GetScriptLanguageEntry("info_text"), LanguageContext.GetScriptLanguageEntry(noVideoAvailable), NotificationStyle.Info);
		doubleRewardLabel.text = LanguageContext.GetScriptLanguageEntry (noVideoAvailable);
		watchVideoPanel.SetActive (false);
		noVideoPanel.SetActive (true);

		if (error != null)
		{
			LogUtils.LogWarning ("DailyRewardPanel.OnRewardedVideoShowFailEvent() [errorCode=" + error.getCode() + "]");
		}
	}

	// Called after a video reward has been successfully watched
	public void OnRewardedVideoAdRewarded(IronSourcePlacement placement)
	{
		LogUtils.Log ("DailyRewardPanel.OnRewardedVideoAdRewarded() [placement=" + placement.getPlacementName() + "]");

		// Only the double-daily-reward placement doubles the reward; rewards for other placements
		// are logged as warnings and ignored.
		if (placement.getPlacementName() == SupersonicManager.placementDoubleDailyReward)
		{
			// Watch and decline are removed, which leaves collecting as the only way forward.
			watchVideoButton.gameObject.SetActive (false);
			noThanksButton.gameObject.SetActive (false);
			collectButton.gameObject.SetActive (true);

			doubleRewardLabel.text = LanguageContext.GetScriptLanguageEntry (rewardDoubledTag);

			ShowReward(reward, 2);

			isDoubled = true;

			AnimateReward ();
		}
		else
		{
			LogUtils.LogWarning ("DailyRewardPanel.OnRewardedVideoAdRewarded() Incorrect video placement [placement=" + placement.getPlacementName() + "]");
		}
	}

	/// <summary>
	/// All tweens run in one sequence. Join starts a tween alongside the previous one, so the punch
	/// scale on five elements and the first shine half all begin at time 0. Insert at ShineDuration
	/// (0.3 s) starts the restore to saturation 1, value 1 and white while the punch is still
	/// running.
	/// </summary>
	public void AnimateReward()
	{
		Sequence rewardSequence = DOTween.Sequence();
		rewardSequence.Append (rewardImage.transform.DOPunchScale(PunchScale, PunchDuration, 0, 0.5f));
		rewardSequence.Join (rewardGlow.transform.DOPunchScale(PunchScale, PunchDuration, 0, 0.5f));
		rewardSequence.Join (dailyRewardLabel.transform.DOPunchScale(PunchScale, PunchDuration, 0, 0.5f));
		rewardSequence.Join (VIPRewardLabel.transform.DOPunchScale(PunchScale, PunchDuration, 0, 0.5f));
		rewardSequence.Join (doubleRewardLabel.transform.DOPunchScale(PunchScale, PunchDuration, 0, 0.5f));

		// First shine half: over 0.3 s the icon material's _Sat drops to 0.3 and _Val rises to 3,
		// while the glow and labels tint to secondary2Color.
		rewardSequence.Join (rewardImage.material.DOFloat (0.3f, "_Sat", (ShineDuration)));
		rewardSequence.Join (rewardImage.material.DOFloat (3f, "_Val", (ShineDuration)));
		rewardSequence.Join (rewardGlow.DOColor(TextUtils.secondary2Color, (ShineDuration)));
		rewardSequence.Join (dailyRewardLabel.DOColor(TextUtils.secondary2Color, (ShineDuration)));
		rewardSequence.Join (VIPRewardLabel.DOColor(TextUtils.secondary2Color, (ShineDuration)));
		rewardSequence.Join (doubleRewardLabel.DOColor(TextUtils.secondary2Color, (ShineDuration)));

		rewardSequence.Insert ((ShineDuration), rewardImage.material.DOFloat (1f, "_Sat", (ShineDuration)));
		rewardSequence.Join (rewardImage.material.DOFloat (1f, "_Val", (ShineDuration)));
		rewardSequence.Join (rewardGlow.DOColor(Color.white, (ShineDuration)));
		rewardSequence.Join (dailyRewardLabel.DOColor(Color.white, (ShineDuration)));
		rewardSequence.Join (VIPRewardLabel.DOColor(Color.white, (ShineDuration)));
		rewardSequence.Join (doubleRewardLabel.DOColor(Color.white, (ShineDuration)));

		rewardSequence.Play ();
	}

	private void AddHeroExpReward(Reward reward, int multiplier) {
		rewardImage.sprite = ResourceManager.GetRewardSpriteResource ("icon_reward_xp");
		// The multiplier is printed as a prefix such as "2 x" in front of the formatted
		// HeroXpGain.
		dailyRewardLabel.text = "<b>" + multiplier + " x <color=#9AD5FE>" + CostUtils.LargeValueFormat(reward.HeroXpGain) + "</color></b> Hero XP";
		rewardGlow.color = itemGlow;
	}

	private void AddItemReward(Reward reward, int multiplier) {
		string multString = string.Empty;
		Item item = reward.GetItems()[0];
		// Only the first item is shown. The count prefix appears only above 1, so quantity 1 shows
		// no count, but doubled it shows "2 x ".
		long rewardQuantity = item.Quantity * multiplier;
		if (rewardQuantity > 1) {
			multString = rewardQuantity.ToString() + " x ";
		}
		dailyRewardLabel.text = "<b><color=#9AD5FE>" + multString + "</color></b> " + LanguageContext.GetServerLanguageEntry(item.Name);
		rewardGlow.color = itemGlow;
	}

	private void AddCurrencyReward(Reward reward, int multiplier) {
		// Checks its own input even though ShowReward already checked the list.
		if (reward.GetCurrencies () == null || reward.GetCurrencies().Count <= 0) {
			return;
		}

		Currency rewardCurrency = reward.GetCurrencies()[0];
		CurrencyType currencyType = EnumUtils.GetCurrencyType (rewardCurrency.Subtype);
		string largesprite = EnumUtils.GetCurrencyLargeSpriteName (currencyType);
		if (largesprite != null) {
			rewardImage.sprite = ResourceManager.GetCurrencySpriteLargeResource (largesprite);
		} else {
			rewardImage.sprite = ResourceManager.GetCurrencySpriteResource (EnumUtils.GetCurrencySpriteName (currencyType));
		}

		string multString = string.Empty;
		// Doubling multiplies the amount before LargeValueFormat, e.g. 50 is shown as the
		// formatted 100; a total of exactly 1 shows no number.
		long rewardQuantity = rewardCurrency.Quantity * multiplier;
		if (rewardQuantity > 1) {
			multString = CostUtils.LargeValueFormat(rewardQuantity);
		}

		dailyRewardLabel.text = "<b><color=#9AD5FE>" + multString + "</color></b> " + LanguageContext.GetServerLanguageEntry(rewardCurrency.Name);

		if (currencyType == Currency.PremiumCurrency)
		{
			rewardGlow.color = premiumGlow;
		}
		else
		{
			rewardGlow.color = itemGlow;
		}
	}

	private void AddVIPPoints(int multiplier) {
		// The player's next daily VIP points times the multiplier, inserted bold and coloured into
		// the localized template.
		long nextDailyPoints = Player.GetCurrentPlayer().GetPlayerVipNextDailyPoints() * multiplier;
		VIPRewardLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(vipRewardTag), ("<b><color=#9AD5FE>" + nextDailyPoints + "</color></b>"));
	}

	public void OnCloseClick () {
		ActivityManager.Close (true);
	}

	/// <summary>
	/// Executed once for the base reward and once more when doubled; the panel then steps back
	/// through ActivityManager.
	/// </summary>
	public void OnCollectClick() {
		CollectDailyRewardTask collectDailyRewardTask = new CollectDailyRewardTask ();

		collectDailyRewardTask.Execute ();
		if (isDoubled) {
			collectDailyRewardTask.Execute ();
		}

		ActivityManager.Back ();
	}

	public void OnWatchVideo() {
		// Game audio is muted before the availability check and turned back on when no video is
		// available.
		SoundUtils.ToggleGameAudio(false);

		if (IronSource.Agent.IsUnsupported()
			|| !IronSource.Agent.isRewardedVideoAvailable())
		{
			SoundUtils.ToggleGameAudio(true);
			NotificationBox.Show (LanguageContext.GetScriptLanguageEntry("info_text"), LanguageContext.GetScriptLanguageEntry(noVideoAvailable), NotificationStyle.Info);
			return;
		}

		IronSource.Agent.showRewardedVideo (SupersonicManager.placementDoubleDailyReward);
	}

	public override bool PreventManualClose()
	{
		return true;
	}

	public override bool BlockInput()
	{
		return true;
	}

	public override bool DarkBlur()
	{
		return true;
	}
}
