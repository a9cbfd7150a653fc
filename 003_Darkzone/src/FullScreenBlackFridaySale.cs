/*
 * Black Friday sale screen. On top of the base sale setup, it shows the premium currency amount in
 * its own label and rebuilds the scroll list with the bundle's other contents. Rows go into
 * itemContainer and are tracked in the inherited scrollElements list, which the base class clears
 * on disable.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using Scripts.Sales;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenBlackFridaySale : FullScreenBaseScrollListSale
{
    public Text shards;

    public GameObject itemContainer;
    public GameObject scrollingElement;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);

        Reward reward = purchase.Reward;

        List<Currency> rewardCurrency = reward.GetCurrencies();
        // Only the first premium currency sets the shards label, and the label is left untouched
        // if no currency is premium.
        for (int i = 0; i < rewardCurrency.Count; i++)
        {
            Currency currency = rewardCurrency[i];

            if (currency.Premium)
            {
                shards.text = CostUtils.LargeValueFormat(currency.Quantity);
                break;
            }
        }
        
        // destroy the "Bundle Contents" but leave the extra stuff that the prefab had while we're in the editor
        for (int i = 0; i < scrollElements.Count; i++)
        {
            Destroy(scrollElements[i]);
        }
        scrollElements.Clear();

        // Rows are added in this order: first cache, high-roller unlock, non-premium currencies,
        // items.
        HandleAllianceCache(reward, itemContainer, scrollingElement, scrollElements);
        
        Player player = Player.GetCurrentPlayer();
        // Same rule as the bundle panel: the unlock row appears for tier 50 and above while high
        // spin is not yet enabled.
        if (!player.HighSpinEnabled && purchase.Tier >= 50)
        {
            GameObject go = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(go);
            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();

            bundleComp.itemName.text = LanguageContext.GetScriptLanguageEntry(ShopItemData.highRollerUnlock);
            bundleComp.quantityLabel.text = "1";
        }

        for (int i = 0; i < rewardCurrency.Count; i++)
        {
            Currency resource = rewardCurrency[i];

            // Every premium currency is skipped here, not only the one shown in the shards label.
            if (resource.Premium)
            {
                continue;
            }

            GameObject go = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(go);

            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();

            bundleComp.itemName.text = LanguageContext.GetServerLanguageEntry(resource.GetName());
            // Quantities here are plain numbers, not LargeValueFormat output.
            bundleComp.quantityLabel.text = resource.Quantity.ToString();

            Sprite sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(resource.Subtype));

            if (sprite != null)
            {
                bundleComp.icon.sprite = sprite;
            }
        }

        List<Item> rewardItems = reward.GetItems();
        for (int i = 0; i < rewardItems.Count; i++)
        {
            Item resource = rewardItems[i];

            GameObject go = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(go);

            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();

            bundleComp.icon.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(resource.Subtype));
            bundleComp.itemName.text = LanguageContext.GetServerLanguageEntry(resource.GetName());
            bundleComp.quantityLabel.text = resource.Quantity.ToString();
        }
    }

    /// <summary>
    /// The background is fixed, whatever the style.
    /// </summary>
    protected override string GetSpriteBackground(int style)
    {
        return "sale_bg_blackfriday";
    }
}
