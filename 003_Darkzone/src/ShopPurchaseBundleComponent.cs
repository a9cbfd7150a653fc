using System;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine.UI;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;
using Scripts.Purchasing;

/// <summary>
/// Bundle widget. It adds the premium amount, a value label, a preview list capped at five rows and
/// a once-a-second sale countdown.
/// </summary>
public class ShopPurchaseBundleComponent : ShopPurchaseBaseComponent {
	/// <summary>
	/// Translation key. {0} is the number of rewards left out of the preview.
	/// </summary>
	[Translate("+ {0} More", false)] public static readonly string premium_shop_more = "premium_shop_more";

	public Text shardText;
	public Button viewMoreButton;
	public Text viewMoreButtonLabel;

	public GameObject listObject;
	public GameObject itemRowComponent;

	public Text countdownTimerText;
	public Text valueLabel;

	public bool showPercentageValue = true;

	private Sale sale;

	/// <summary>
	/// This repeats the base setup instead of calling base.Init, so the cache label and high-roller
	/// note are not set here.
	/// </summary>
	public override void Init(Purchase purchase, Sale sale) {
		if (sale != null && !purchase.Subtype.Equals(sale.TargetPurchase)) {
			LogUtils.LogError("Purchase subtype did not match, purchase: " + purchase.Subtype + ", sale: " + sale.Subtype);
		}

		this.purchase = purchase;

		viewMoreButton.gameObject.SetActive(false);

		productName.text = GetProductName();

		priceText.gameObject.SetActive(false);
		priceSpinner.gameObject.SetActive(true);
		SetButtonState(true);

		List<Currency> currencyList = purchase.Reward.GetCurrencies();
		if (shardText != null) {
			for (int i = 0; i < currencyList.Count; i++) {
				if (currencyList[i].Premium) {
					// If several premium currencies are present, the last one in the list is
					// shown.
					shardText.text = CostUtils.LargeValueFormat(currencyList[i].Quantity);
				}
			}
		}

		if (showPercentageValue) {
			valueLabel.text = string.Format(FullScreenBaseSale.extraValue.GetScriptLanguageEntry(), CostUtils.LargeValueFormat(purchase.ExtraValue));
		}

		buyButton.onClick.RemoveListener(OnBuy);
		buyButton.onClick.AddListener(OnBuy);
		viewMoreButton.onClick.RemoveListener(ViewMoreRewards);
		viewMoreButton.onClick.AddListener(ViewMoreRewards);

		foreach (Transform child in listObject.transform) {
			Destroy(child.gameObject);
		}
		BuildItemPreviewList();

		this.sale = sale;
		// IsInvoking keeps a repeated Init from starting a second countdown. The first tick runs
		// at once, then one runs every second.
		if (sale != null && !IsInvoking("SaleCountdown")) {
			InvokeRepeating("SaleCountdown", 0, 1f);
		}
	}

	/// <summary>
	/// Rows are added in this order: units, the first loot box, the cache and optional high-roller
	/// key, non-premium currencies, then the remaining items. Adding stops once five rows exist.
	/// </summary>
	void BuildItemPreviewList() {

		Player player = Player.GetCurrentPlayer();
		int limit = 0;
		List<Currency> currencies = purchase.Reward.GetCurrencies();
		// This is a copy, so HandleLootBox can remove the loot box without changing the list held
		// by the reward.
		List<Item> items = new List<Item>(purchase.Reward.GetItems());
		List<Unit> units = purchase.Reward.GetUnits();

		// Only currencies and items are counted. Example: 3 currencies and 6 items with 5 rows
		// shown gives "+ 4 More".
		int rewardTotal = currencies.Count + items.Count;

		for (int i = 0; i < units.Count; i++) {
			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			itemToAdd.GetComponent<ShopItemData>().SetUnit(units[i]);
			limit++;
		}

		// if there are random items, this will remove and return the first instance found
		Item lootBoxReward = HandleLootBox(items);
		if (lootBoxReward != null) {
			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			itemToAdd.GetComponent<ShopItemData>().SetItem(lootBoxReward);
			limit++;
		}

		// adding cache to preview
		if (purchase.Reward.GetCaches()[0] != null) {
			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			// in our purchase rewards, we will only ever have one cache max
			itemToAdd.GetComponent<ShopItemData>().SetAllianceCache(purchase.Reward.GetCaches()[0]);
			limit++;

			// if high roller, add spin key too
			if (!player.HighSpinEnabled && purchase.Tier >= 50) {
				itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
				itemToAdd.GetComponent<ShopItemData>().SetHighRollerKey();
				limit++;
			}

			// This checks the cap after units, loot box, cache and key, before any currency row is
			// added.
			if (limit >= 5) {
				int remainingRewards = rewardTotal - limit;
				if (remainingRewards > 0) {
					viewMoreButton.gameObject.SetActive(true);
					viewMoreButtonLabel.text = string.Format(premium_shop_more.GetScriptLanguageEntry(), remainingRewards);
				}
				return;
			}
		}

		// currency to tokens, tickets, etc
		for (int i = 0; i < currencies.Count; i++) {
			// premium currencies (shards) not included
			if (currencies[i].Premium) {
				continue;
			}

			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			itemToAdd.GetComponent<ShopItemData>().SetCurrency(currencies[i]);
			limit++;

			// once we meet the row limit, we will be maxxed out and nothing else will be added to the preview
			if (limit >= 5) {
				int remainingRewards = rewardTotal - limit;
				if (remainingRewards > 0) {
					viewMoreButton.gameObject.SetActive(true);
					viewMoreButtonLabel.text = string.Format(premium_shop_more.GetScriptLanguageEntry(), remainingRewards);
				}
				return;
			}
		}

		for (int i = 0; i < items.Count; i++) {

			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			itemToAdd.GetComponent<ShopItemData>().SetItem(items[i]);
			limit++;

			// once we meet the row limit, we will be maxxed out and nothing else will be added to the preview
			if (limit >= 5) {
				int remainingRewards = rewardTotal - limit;
				if (remainingRewards > 0) {
					viewMoreButton.gameObject.SetActive(true);
					viewMoreButtonLabel.text = string.Format(premium_shop_more.GetScriptLanguageEntry(), remainingRewards);
				}
				return;
			}
		}



	}

	// returns null or the first random item found, removes from current list
	private Item HandleLootBox(List<Item> itemList) {
		Item result = null;

		// find random item and remove from the item list
		for (int i = 0; i < itemList.Count; i++) {
			// An item counts as a loot box only when containsRandom is non-null and non-empty. The
			// loop breaks right after RemoveAt, so no index is skipped.
			if (itemList[i].containsRandom != null && itemList[i].containsRandom.Count > 0) {
				result = itemList[i];
				itemList.RemoveAt(i);
				// loot boxes might have forcedrewards, but the server will handle appropraitely
				// add nothing here
				break;
			}
		}

		return result;
	}

	void ViewMoreRewards() {
		UIController.GetUIController().mainHudPanel.shopPanel.ViewMoreRewards(purchase, sale, SteamDlcPanel.dlcPurchaseState.NotApplicable, -1);
	}

	void SaleCountdown() {

		// Both values are in server seconds. Hours include whole days, so 1 day, 2 h, 3 m, 4 s
		// shows as "26:03:04".
		long seconds = sale.ExpireTime - TimerManager.GetServerTimeSeconds();
		if (seconds <= 0) {
			gameObject.SetActive(false);
		}
		TimeSpan t = TimeSpan.FromSeconds(seconds);
		string answer = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours + (t.Days * 24), t.Minutes, t.Seconds);
		countdownTimerText.text = answer;
	}
}
