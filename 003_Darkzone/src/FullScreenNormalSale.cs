/*
 * Base layout for ordinary sales, and the fallback the panel uses for any style it does not map
 * elsewhere. Init colours the product name and shows the first premium currency. It then rebuilds
 * the scroll rows in the order alliance cache, high-roller unlock, non-premium currencies and
 * items, and formats the extra-value label. The name colour and item rows go through virtual
 * methods, so a subclass such as the hero-equipment sale can replace just those steps and keep the
 * rest of Init.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using System.Collections.Generic;
using Scripts.Purchasing;

public class FullScreenNormalSale : Scripts.Sales.FullScreenBaseScrollListSale
{
    public Text shards;
    public Text percentageLabel;

    public GameObject itemContainer;
    public GameObject scrollingElement;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);

        Reward reward = purchase.Reward;
        ProductNameColor(purchase);
        List<Currency> currencies = reward.GetCurrencies();
        // Cleared first, so a reward with no premium currency shows an empty label instead of the
        // last sale's amount.
        shards.text = string.Empty;
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            if (currency.Premium)
            {
                shards.text = CostUtils.LargeValueFormat(currency.Quantity);
                break;
            }
        }

        // Rows from the previous Init are removed before new ones are added to the reused list.
        UnityUtils.ClearGameObjectList(scrollElements);
        HandleAllianceCache(reward, itemContainer, scrollingElement, scrollElements);

        Player player = Player.GetCurrentPlayer();
        // The unlock row appears only when the player lacks high spin and the tier is 50 or more.
        if (!player.HighSpinEnabled && purchase.Tier >= 50)
        {
            GameObject highspin = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(highspin);
            BundleContentsComponent highspinEntry = highspin.GetComponent<BundleContentsComponent>();
            highspinEntry.itemName.text = LanguageContext.GetScriptLanguageEntry(ShopItemData.highRollerUnlock);
            highspinEntry.quantityLabel.text = "1";
        }

        // Unit rewards get no rows in this layout; only non-premium currencies are listed here.
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            if (currency.Premium)
            {
                continue;
            }
            GameObject element = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(element);
            BundleContentsComponent entry = element.GetComponent<BundleContentsComponent>();
            entry.itemName.text = LanguageContext.GetServerLanguageEntry(currency.GetName());
            entry.quantityLabel.text = currency.Quantity.ToString();
            Sprite currencySprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(currency.Subtype));
            if (currencySprite != null)
            {
                entry.icon.sprite = currencySprite;
            }
        }
        HandleItems(reward);

        percentageLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(extraValue), CostUtils.LargeValueFormat(purchase.ExtraValue));
    }

    /// <summary>
    /// Runs after the currency rows, so items always come last in the list.
    /// </summary>
    protected virtual void HandleItems(Reward reward)
    {
        List<Item> items = reward.GetItems();
        for (int i = 0; i < items.Count; i++)
        {
            Item item = items[i];
            GameObject element = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(element);
            BundleContentsComponent entry = element.GetComponent<BundleContentsComponent>();
            entry.icon.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
            entry.itemName.text = LanguageContext.GetServerLanguageEntry(item.GetName());
            entry.quantityLabel.text = item.Quantity.ToString();
        }
    }

    /// <summary>
    /// Style 1 turns the name white and style 2 orange; any other style leaves the colour as it
    /// was.
    /// </summary>
    protected virtual void ProductNameColor(Purchase purchase)
    {
        if (purchase.Style == 1)
        {
            productName.color = Color.white;
        }
        else if (purchase.Style == 2)
        {
            productName.color = TextUtils.orangeColor;
        }
    }

    protected override string GetSpriteBackground(int style)
    {
        // Style 1 gets the first background; any other value gets the second.
        if (style == 1)
        {
            return "sale_bg_femhero1";
        }
        else
        {
            return "sale_bg_femhero2";
        }
    }
}
