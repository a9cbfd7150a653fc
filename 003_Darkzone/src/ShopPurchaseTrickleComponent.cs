/*
 * Shows a trickle pack: a premium-currency bonus paid on purchase plus a daily premium amount for
 * a number of days. Init fills the name and alliance-cache label, then takes the bonus from the
 * reward's currencies and the daily amount from a Reward built from BonusDailyReward. It keeps
 * those values for ViewMoreInfo, which passes them to the info panel. With a sale, SaleCountdown
 * runs every second, showing the remaining time as hours:minutes:seconds and hiding the row once
 * time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using Game.Task;
using Scripts.Purchasing;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class ShopPurchaseTrickleComponent : ShopPurchaseBaseComponent {
    /// <summary>
    /// {0} is the formatted daily amount and {1} the day count; the size tag is rich text that
    /// shrinks the middle words.
    /// </summary>
    [Translate("{0} <size=46>per day for</size> {1} DAYS", false)]
    static readonly string tricklePackDailyShards = "trickle_pack_daily_shards";
    [Translate("Plus {0} bonus Shards upon purchase!", false)]
    static readonly string tricklePackBonusShards = "trickle_pack_bonus_shards";    

	public Text shardText;
	public Text bonusShardText;
	public Button viewMoreButton;
	public Text countdownTimerText;

	private Sale sale;
	/// <summary>
	/// Kept for ViewMoreInfo; they stay 0 if no premium currency is found or the text fields are
	/// null.
	/// </summary>
	private long dailyShards;
	private long bonusShards;
	private int days;

	public override void Init(Purchase purchase, Sale sale) {
		if (sale != null && !purchase.Subtype.Equals(sale.TargetPurchase)) {
			LogUtils.LogError("Purchase subtype did not match, purchase: " + purchase.Subtype + ", sale: " + sale.Subtype);
		}

		this.purchase = purchase;
		Reward reward = purchase.Reward;

		productName.text = GetProductName();
		// Unlike the base Init, this read is not wrapped in a try, so any exception here is not
		// caught in this method.
		allianceText.text = GetAllianceCacheLabel(reward.GetCaches()[0]);

		priceText.gameObject.SetActive(false);
		priceSpinner.gameObject.SetActive(true);
		SetButtonState(true);

		var currencyList = reward.GetCurrencies();
		if (bonusShardText != null) {
			for (int i = 0; i < currencyList.Count; i++) {
				// Stops at the first premium currency, whereas the bundle and DLC rows keep the
				// last one.
				if (currencyList[i].Premium) {
					bonusShards = currencyList[i].Quantity;
					bonusShardText.text = string.Format(tricklePackBonusShards.GetScriptLanguageEntry(), CostUtils.LargeValueFormat(bonusShards));
					break;
				}
			}
		}

		days = reward.BonusDailyDays;
		// BonusDailyReward is turned into a Reward so its currencies can be read the same way as
		// the main reward's.
		Reward dailyReward = Reward.Create(reward.BonusDailyReward);
		currencyList = dailyReward.GetCurrencies();
		if (shardText != null) {
			for (int i = 0; i < currencyList.Count; i++) {
				if (currencyList[i].Premium) {
					dailyShards = currencyList[i].Quantity;
					shardText.text = string.Format(tricklePackDailyShards.GetScriptLanguageEntry(), CostUtils.LargeValueFormat(dailyShards), days);
					break;
				}
			}
		}

		buyButton.onClick.AddListener(OnBuy);
		viewMoreButton.onClick.AddListener(ViewMoreInfo);

		this.sale = sale;
		// The IsInvoking check keeps a repeated Init from starting a second one-second timer.
		if (sale != null && !IsInvoking("SaleCountdown")) {
			InvokeRepeating("SaleCountdown", 0, 1f);
		}
	}

	void ViewMoreInfo() {
		TricklePackInfoPanel panel = UIController.GetUIController().mainHudPanel.shopPanel.tricklePackInfoPanel;
		panel.Init(GetProductName(), bonusShards, dailyShards, days);
		ActivityManager.Show(panel, PanelType.NORMAL, true);
	}

	void SaleCountdown() {

		long seconds = sale.ExpireTime - TimerManager.GetServerTimeSeconds();

		// Once expired the row is hidden, but this call still writes the time text below.
		if (seconds <= 0) {
			gameObject.SetActive(false);
		}
		TimeSpan t = TimeSpan.FromSeconds(seconds);
		// Days are folded into hours, so 90061 seconds (1 day, 1 h, 1 m, 1 s) shows "25:01:01".
		string answer = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours + (t.Days * 24), t.Minutes, t.Seconds);
		countdownTimerText.text = answer;
	}
}
