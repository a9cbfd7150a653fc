/*
 * Extends the bundle row with the full price and a percent-off label. After the bundle Init it
 * requests two store prices asynchronously: one for the base purchase, whose subtype drops its
 * "1_discount" ending, and one for this purchase. Each callback stores its price. Whichever
 * arrives second, with both above zero, computes the savings once, guarded by priceCutUpdated.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using Scripts.Purchasing;
using BelsaNex.ClientUnity.Localization;
using System;

public class ShopPurchaseDiscountedComponent : ShopPurchaseBundleComponent {

	public Text oldPrice;
	public GameObject oldPriceSpinner;
	public Image itemIcon;

	/// <summary>
	/// Zero means that price has not arrived yet; the callbacks test for above zero before
	/// calculating.
	/// </summary>
	private float discountedPriceValue;
	private float basePriceValue;
	private bool priceCutUpdated;

	public override void Init(Purchase purchase, Sale sale) {
		base.Init(purchase, sale);
		GetPrices(purchase);
		LoadItemIcon(purchase.Style);
	}

	void GetPrices(Purchase purchase) {

		oldPrice.gameObject.SetActive(false);
		oldPriceSpinner.SetActive(true);

		// get the base purchase by removing 1_discount from the subtype name
		// e.g. starter_pack_1_discount becomes starter_pack
		// we need the "full price" to calculate the percentage off
		MoldManager moldManager = MoldManager.Get();
		// Both prices come from molds looked up by subtype, so the base subtype must name an
		// existing PurchaseMold.
		PurchaseMold purchaseMold = moldManager.GetMold<PurchaseMold>(BaseMoldSubtype(purchase));
		// Failure callbacks do nothing, so on failure the old-price spinner keeps spinning and no
		// percentage is shown.
		PurchasingManager.instance.GetPrice((Purchase)purchaseMold, OnFoundBasePrice, () => { });

		purchaseMold = moldManager.GetMold<PurchaseMold>(purchase.Subtype);
		PurchasingManager.instance.GetPrice((Purchase)purchaseMold, OnFoundDiscountedPrice, () => { });
	}

	void OnFoundBasePrice(string localisedPrice, float price, string isoCurrencyCode) {

		// The store answers asynchronously, so the row may already be destroyed when a callback
		// runs.
		if (this.IsDestroyed()) {
			return;
		}

		oldPrice.text = localisedPrice;
		oldPrice.gameObject.SetActive(true);
		oldPriceSpinner.SetActive(false);

		basePriceValue = price;

		if (discountedPriceValue > 0 && !priceCutUpdated) {
			CalculateSavingsPercentage();
		}

	}

	void OnFoundDiscountedPrice(string localisedPrice, float price, string isoCurrencyCode) { 

		if (this.IsDestroyed()) {
			return;
		}

		discountedPriceValue = price;

		if (basePriceValue > 0 && !priceCutUpdated) {
			CalculateSavingsPercentage();
		}
	}

	string BaseMoldSubtype(Purchase purchase) {
		var fullName = purchase.Subtype;
		// Everything from the last "1_discount" onward is removed. Ordinal search ignores culture,
		// and subtypes without that ending are returned unchanged.
		var coreName = fullName.EndsWith("1_discount")
						? fullName.Remove(fullName.LastIndexOf("1_discount", StringComparison.Ordinal))
						: fullName;
		return coreName;
	}

	void CalculateSavingsPercentage() {

		// Example: base 10, discounted 7.5 gives 75, so 25 percent off. The long cast truncates,
		// so 33.9 shows as 33.
		float relationalPriceValue = (discountedPriceValue / basePriceValue) * 100;
		float cutPercentage = 100 - relationalPriceValue;

		// Overwrites the extra-value text that the bundle Init wrote into valueLabel.
		valueLabel.text = string.Format(FullScreenBaseSale.discount.GetScriptLanguageEntry(), CostUtils.LargeValueFormat((long)cutPercentage));
		oldPrice.gameObject.SetActive(true);
		oldPriceSpinner.SetActive(false);
		this.priceCutUpdated = true;
	}

	/// <summary>
	/// Has an empty body, so Init's call leaves the row unchanged.
	/// </summary>
	protected void LoadItemIcon(int style) {
	}

}
