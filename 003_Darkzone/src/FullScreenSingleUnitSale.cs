/*
 * Fills a full-screen sale panel for a purchase that features one unit. Init first runs the base
 * setup. It then puts the first premium currency quantity in the shards label and shows the
 * reward's first unit as the headline. Next it clears and rebuilds the scroll list in this order:
 * alliance caches, an optional high-roller row, non-premium currencies, then items. Last, it sets
 * the extra-value label. GetSpriteBackground picks the background sprite name from the purchase
 * style.
 */
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenSingleUnitSale : FullScreenBaseSale
{
    public Text shards;
    public Text percentageLabel;
    public GameObject itemContainer;
    public GameObject scrollingElement;
    public Text unitValue;
    public Text unitName;
    public Image unitSprite;

    /// <summary>
    /// Holds the rows created by the previous Init so the next Init can destroy them, making
    /// repeated Init calls replace the list instead of appending to it.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);

        Reward reward = purchase.Reward;
        List<Currency> currencies = reward.GetCurrencies();

        // Only the first premium currency is shown, because the loop breaks on it. If the reward
        // has none, the shards label keeps whatever text it already had.
        for (int i = 0; i < currencies.Count; i++)
        {
            MeltaTro.Data.Currency currency = currencies[i];

            if (currency.Premium)
            {
                shards.text = CostUtils.LargeValueFormat(currency.Quantity);
                break;
            }
        }

        // Requires the reward to hold at least one unit. Only index 0 is featured, and its
        // localized name is upper-cased after lookup.
        List<MeltaTro.Data.Unit> unitList = reward.GetUnits();
        unitValue.text = CostUtils.LargeValueFormat(unitList[0].Quantity);
        unitName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(unitList[0].Name).ToUpper();
        unitSprite.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unitList[0].Subtype));

        // Unity's Destroy takes effect at the end of the frame, but Clear drops the references at
        // once, so the list from here on tracks only the rows built below.
        for (int i = 0; i < scrollElements.Count; i++)
        {
            Destroy(scrollElements[i]);
        }
        scrollElements.Clear();
        // The inherited helper receives the same container, row prefab and list, so the cache rows
        // it adds are destroyed on the next Init along with the others.
        HandleAllianceCache(reward, itemContainer, scrollingElement, scrollElements);

        Player currentPlayer = Player.GetCurrentPlayer();
        // The row appears only when both conditions hold. For example, tier 50 with
        // HighSpinEnabled false adds it, while tier 49, or any tier with HighSpinEnabled true,
        // does not. The row's icon is left as the prefab sets it.
        if (!currentPlayer.HighSpinEnabled && purchase.Tier >= 50)
        {
            GameObject scrollElementHighRoller = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(scrollElementHighRoller);

            BundleContentsComponent bundleContentsComponent = scrollElementHighRoller.GetComponent<BundleContentsComponent>();
            bundleContentsComponent.itemName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(ShopItemData.highRollerUnlock);
            bundleContentsComponent.quantityLabel.text = "1";
        }

        for (int i = 0; i < currencies.Count; i++)
        {
            MeltaTro.Data.Currency currency = currencies[i];

            if (currency.Premium)
            {
                // We show premium on button for bundles, so skip it in the list below.
                continue;
            }

            GameObject scrollElement = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(scrollElement);

            BundleContentsComponent bundleContentsComponent = scrollElement.GetComponent<BundleContentsComponent>();
            bundleContentsComponent.itemName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(currency.GetName());
            bundleContentsComponent.quantityLabel.text = currency.Quantity.ToString();

            Sprite sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(currency.Subtype));
            // When no sprite resolves for the subtype, the row keeps the prefab's default icon.
            if (sprite != null)
            {
                bundleContentsComponent.icon.sprite = sprite;
            }
        }

        List<MeltaTro.Data.Item> items = reward.GetItems();
        for (int i = 0; i < items.Count; i++)
        {
            MeltaTro.Data.Item item = items[i];
            GameObject scrollElement = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(scrollElement);

            BundleContentsComponent bundleContentsComponent = scrollElement.GetComponent<BundleContentsComponent>();
            // The icon comes from the item type derived from the subtype, using the large sprite
            // variant.
            bundleContentsComponent.icon.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
            bundleContentsComponent.itemName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(item.GetName());
            bundleContentsComponent.quantityLabel.text = item.Quantity.ToString();
        }

        // extraValue is a localization key inherited from the base class. The formatted ExtraValue
        // of the purchase fills its {0} placeholder.
        percentageLabel.text = string.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(extraValue), CostUtils.LargeValueFormat(purchase.ExtraValue));
    }

    /// <summary>
    /// Each style is tested on its own. Any style not listed, such as 14, falls back to the
    /// Christmas tank background rather than returning nothing.
    /// </summary>
    protected override string GetSpriteBackground(int style)
    {
        if (style == 12)
            return "sale_bg_controlledalien";

        if (style == 13)
            return "sale_bg_controlledbattledisc";

        if (style == 19)
            return "sale_bg_christmas_rover";

        if (style == 21)
            return "sale_bg_covert_agent";

        if (style == 23)
            return "sale_bg_units_behemoth";

        if (style == 24)
            return "sale_bg_units_hornet";

        if (style == 25)
            return "sale_bg_units_scorpion";

        if (style == 26)
            return "sale_bg_units_firefly";

        if (style == 27)
            return "sale_bg_units_falcon";

        // Default instead of crashing
        return "sale_bg_christmas_tank";
    }
}
