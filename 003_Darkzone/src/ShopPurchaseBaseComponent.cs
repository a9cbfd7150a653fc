/*
 * Sets up one shop row for a purchase and is the base for the bundle, trickle and Steam DLC rows.
 * Init stores the purchase, fills the name, alliance-cache label and high-roller notice, shows the
 * price spinner and enables the buy button. SetPrice later replaces the spinner with the price
 * text. OnBuy asks PurchasingManager to buy the subtype; on success the button stays locked with
 * its spinner showing. The protected helpers read the purchase field, so Init (or a subclass
 * override) must set it before calling them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using Scripts.Purchasing;
using Game.Task;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Data;

public class ShopPurchaseBaseComponent : MonoBehaviour {
	public Text productName;
	public Text priceText;
	public Image priceSpinner;
	public Button buyButton;
	public Image buySpinner;
	public Text buyText;
	public Text allianceText;
	public Text highRollerText;

	protected Purchase purchase;

	public virtual void Init(Purchase purchase, Sale sale) {
		// A sale aimed at another purchase is only logged; setup still continues with the given
		// purchase.
		if (sale != null && !purchase.Subtype.Equals(sale.TargetPurchase)) {
			LogUtils.LogError("Purchase subtype did not match, purchase: " + purchase.Subtype + ", sale: " + sale.Subtype);
		}

		this.purchase = purchase;

		productName.text = GetProductName();

		// Any exception from reading the first cache or its mold is logged and leaves the label
		// unchanged, so the rest of Init still runs.
		try {
			allianceText.text = GetAllianceCacheLabel(purchase.Reward.GetCaches()[0]);
		} catch (Exception e) {
			LogUtils.LogException(e);
		}

		if (highRollerText != null) {
			highRollerText.gameObject.SetActive(false);

			Player player = Player.GetCurrentPlayer();
			// The notice shows only for players without HighSpinEnabled on tier 50 or above: tier
			// 50 shows it, tier 49 does not.
			if (!player.HighSpinEnabled && purchase.Tier >= 50) {
				highRollerText.gameObject.SetActive(true);
			}
		}

		// Price stays hidden behind the spinner until SetPrice supplies the store's text.
		priceText.gameObject.SetActive(false);
		priceSpinner.gameObject.SetActive(true);
		SetButtonState(true);

		buyButton.onClick.AddListener(OnBuy);
	}

	public void SetPrice(string price) {
		priceText.text = price;
		priceSpinner.gameObject.SetActive(false);
		priceText.gameObject.SetActive(true);
	}

	protected string GetProductName() {
		return purchase.Name.GetServerLanguageEntry().ToUpper();
	}

	protected string GetAllianceCacheLabel(Cache cache) {

		MoldManager moldManager = MoldManager.Get(); 	
		CacheMold cacheMold = moldManager.GetMold<CacheMold>(cache.Subtype);
		return "+ " + cacheMold.GetName().GetServerLanguageEntry();
	}

	public void SetButtonState(bool enabled) {
		DoSetBuyButtonState(enabled);
	}

	/// <summary>
	/// true shows the label and hides the spinner; false locks the button and shows the spinner
	/// while a purchase is pending.
	/// </summary>
	void DoSetBuyButtonState(bool enabled) {
		buyButton.interactable = enabled;
		buyText.gameObject.SetActive(enabled);
		buySpinner.gameObject.SetActive(!enabled);
	}

	public virtual void OnBuy() {
		// When Buy returns false the button stays enabled, so the player can try again.
		if (PurchasingManager.instance.Buy(purchase.Subtype)) {
			SetButtonState(false);
		} else {
			Debug.Log("ShopPurchaseBaseComponent: OnBuy failed");
		}
	}
}
