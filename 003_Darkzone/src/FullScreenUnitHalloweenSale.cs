/*
 * Adds an extra-value percentage label on top of the two-unit sale layout. Init sets the label
 * after the base Init has filled the units and the list, and the class has its own background
 * mapping.
 */
using MeltaTro.Data;
using UnityEngine.UI;

public class FullScreenUnitHalloweenSale : FullScreenUnitSale
{
    public Text percentageLabel;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);

        percentageLabel.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(extraValue), CostUtils.LargeValueFormat(purchase.ExtraValue));
    }

    protected override string GetSpriteBackground(int style)
    {
        if (style == 15)
            return "sale_bg_halloween2";

        if (style == 16)
            return "sale_bg_christmas";

        // Any style other than 15 or 16 gets the new-year background.
        return "sale_bg_newyear";
    }
}
