/*
 * Discounted variant of the mega sale screen that also shows the undiscounted price and the
 * percentage saved. Init starts the discounted price lookup through the base class and the base
 * price lookup through GetPrices. The two callbacks may arrive in either order. Whichever one sees
 * both prices positive computes the saving once, guarded by priceCutUpdated.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using Scripts.Purchasing;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FullScreenDiscountedSale : FullScreenMegaSale
{
    public Text oldPrice;
    public GameObject oldPriceSpinner;
    public GameObject stickerSpinner;

    float discountedPriceValue;
    float basePriceValue;

    bool priceCutUpdated;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);

        GetPrices(purchase);
    }

    private void GetPrices(Purchase purchase)
    {
        // show spinners 
        oldPrice.gameObject.SetActive(false);
        oldPriceSpinner.SetActive(true);
        percentageLabel.gameObject.SetActive(false);
        stickerSpinner.SetActive(true);

        // do callback for the base (undiscounted) price
        MoldManager moldManager = MoldManager.Get();
        // The base purchase is the mold whose subtype is this purchase's subtype without the
        // discount suffix.
        PurchaseMold basePurchase = moldManager.GetMold<PurchaseMold>(BaseMoldSubtype(purchase));
        PurchasingManager.instance.GetPrice((Purchase)basePurchase, OnFoundBasePrice, OnBasePriceNotFound);
    }

	protected override void OnFoundPrice(string localisedPrice, float price, string isoCurrencyCode)
    {
        base.OnFoundPrice(localisedPrice, price, isoCurrencyCode);

        discountedPriceValue = price;
        if(basePriceValue > 0 && !priceCutUpdated)
        {
            CalculateSavingsPercentage();
        }
    }

    private void OnFoundBasePrice(string localisedPrice, float price, string isoCurrencyCode)
    {
        oldPrice.text = LanguageContext.GetScriptLanguageEntry(wasString) + localisedPrice;
        basePriceValue = price;

        if (discountedPriceValue > 0 && !priceCutUpdated)
        {
            CalculateSavingsPercentage();
        }
    }

    /// <summary>
    /// Without a base price, the sticker falls back to a generic price-cut text, the old price is
    /// hidden, and the flag stops any later calculation.
    /// </summary>
    private void OnBasePriceNotFound()
    {
        percentageLabel.gameObject.SetActive(true);
        percentageLabel.text = LanguageContext.GetScriptLanguageEntry("sale_price_cut");
        stickerSpinner.SetActive(false);

        oldPrice.gameObject.SetActive(false);
        oldPriceSpinner.SetActive(false);
        priceCutUpdated = true;
    }

    /// <summary>
    /// Cuts from the last "1_discount" onward, so "abc1_discount" becomes "abc". Other subtypes are
    /// returned unchanged.
    /// </summary>
    private string BaseMoldSubtype(Purchase purchase)
    {
        // strip the "1_discount" suffix from the subtype to retrieve the base purchase name
        string targetSubtype = purchase.Subtype;
            string baseSubtype = targetSubtype.EndsWith("1_discount")
            ? targetSubtype.Remove(targetSubtype.LastIndexOf("1_discount", System.StringComparison.Ordinal))
            : targetSubtype;

        return baseSubtype;
    }

    private void CalculateSavingsPercentage()
    {
        // For example, 4.99 against 9.99 gives a ratio of about 49.95 and a cut of about 50.05,
        // and the cast to long shows 50.
        float saleToBaseRatio = (discountedPriceValue / basePriceValue) * 100f; // convert price to a full percentage
        float percentageCut = 100f - saleToBaseRatio;

        percentageLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(discount), CostUtils.LargeValueFormat((long)percentageCut));

        // hide spinners
        oldPrice.gameObject.SetActive(true);
        oldPriceSpinner.SetActive(false);
        percentageLabel.gameObject.SetActive(true);
        stickerSpinner.SetActive(false);

        priceCutUpdated = true;
    }

    /// <summary>
    /// Style 22 selects its own background, and every other style uses the mega pack image.
    /// </summary>
    protected override string GetSpriteBackground(int style)
    {
        if (style == 22)
        {
            return "sale_bg_covert_agent";
        }

        return "sale_bg_megapack";
    }
}
