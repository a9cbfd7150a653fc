/*
 * Single-unit sale layout that also shows how much the discount saves. After the base Init, it
 * asks the purchasing service for the price of the undiscounted purchase, while OnFoundPrice
 * receives the discounted one. The two callbacks can return in either order, so each stores its
 * price. Whichever arrives second, with both prices above zero, computes the savings sticker.
 * priceCutUpdated makes that happen once, and also stops it after the base price lookup fails.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using Scripts.Purchasing;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenSingleUnitDiscountedSale : FullScreenSingleUnitSale
{
    public Text oldPrice;
    public GameObject oldPriceSpinner;
    public GameObject stickerSpinner;

    private float discountedPriceValue;
    private float basePriceValue;
    private bool priceCutUpdated;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);
        GetPrices(purchase);
    }

    /// <summary>
    /// Spinners take the place of the old price and the savings sticker until prices arrive.
    /// </summary>
    private void GetPrices(Purchase purchase)
    {
        oldPrice.gameObject.SetActive(false);
        oldPriceSpinner.SetActive(true);

        percentageLabel.gameObject.SetActive(false);
        stickerSpinner.SetActive(true);

        MoldManager moldManager = MoldManager.Get();
        PurchaseMold mold = moldManager.GetMold<PurchaseMold>(BaseMoldSubtype(purchase));
        PurchasingManager.instance.GetPrice((Purchase)mold, OnFoundBasePrice, OnBasePriceNotFound);
    }

    protected override void OnFoundPrice(string localisedPrice, float price, string isoCurrencyCode)
    {
        base.OnFoundPrice(localisedPrice, price, isoCurrencyCode);
        discountedPriceValue = price;

        if (basePriceValue > 0 && !priceCutUpdated)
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
    /// Without a base price no percentage can be computed, so a generic price-cut text replaces the
    /// sticker and the old price stays hidden.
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
    /// Strips a trailing "1_discount" from the subtype, so "abc1_discount" becomes "abc"; a subtype
    /// without it is returned unchanged.
    /// </summary>
    private string BaseMoldSubtype(Purchase purchase)
    {
        string subtype = purchase.Subtype;
        string basePurchase = subtype.EndsWith("1_discount") ? subtype.Remove(subtype.LastIndexOf("1_discount", System.StringComparison.Ordinal)) : subtype;
        return basePurchase;
    }

    private void CalculateSavingsPercentage()
    {
        // Example: a discounted price of 4.99 and a base of 9.99 give 49.95 percent paid and 50.05
        // percent saved, shown as 50 because the cast to long drops the fraction.
        float percentage = discountedPriceValue / basePriceValue * 100;
        var discountedPercentage = 100f - percentage;

        percentageLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(discount), CostUtils.LargeValueFormat((long)discountedPercentage));

        oldPrice.gameObject.SetActive(true);
        oldPriceSpinner.SetActive(false);

        percentageLabel.gameObject.SetActive(true);
        stickerSpinner.SetActive(false);
        priceCutUpdated = true;
    }
    protected override string GetSpriteBackground(int style)
    {
        if (style == 22)
        {
            return "sale_bg_covert_agent";
        }
        else
        {
            return "sale_bg_megapack";
        }
    }
}
