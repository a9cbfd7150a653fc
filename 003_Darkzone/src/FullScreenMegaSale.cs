/*
 * Fills the mega-pack sale layout from a purchase's reward. The first premium currency's amount
 * goes to the shards label and the old scroll rows are destroyed. New rows are then built in a
 * fixed order: alliance cache, high-roller unlock, units, non-premium currencies and items. Last,
 * the extra-value label is formatted from the purchase. The row list is inherited and kept between
 * calls, which is why Init empties it before adding rows; the panel uses this class for styles 6
 * and 9.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;

public class FullScreenMegaSale : Scripts.Sales.FullScreenBaseScrollListSale
{
    public Text shards;
    public Text percentageLabel;

    public GameObject itemContainer;
    public GameObject scrollingElement;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);
        Reward reward = purchase.Reward;

        List<Currency> currencies = reward.GetCurrencies();
        // Only the first premium currency is shown; if there is none, the shards text keeps
        // whatever it held before.
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            if (currency.Premium)
            {
                shards.text = CostUtils.LargeValueFormat(currency.Quantity);
                break;
            }
        }

        // Destroying each row before clearing the list stops rows from a previously shown sale
        // from piling up in the container.
        for (int i = 0; i < scrollElements.Count; i++)
        {
            Destroy(scrollElements[i]);
        }
        scrollElements.Clear();

        HandleAllianceCache(reward, itemContainer, scrollingElement, scrollElements);

        Player player = Player.GetCurrentPlayer();
        // Adds an unlock row when the player has not yet enabled high spin and the tier is at
        // least 50: tier 50 adds it, tier 49 does not. This row sets no icon.
        if (!player.HighSpinEnabled && purchase.Tier >= 50)
        {
            GameObject highspin = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(highspin);
            BundleContentsComponent highspinEntry = highspin.GetComponent<BundleContentsComponent>();
            highspinEntry.itemName.text = LanguageContext.GetScriptLanguageEntry(ShopItemData.highRollerUnlock);
            highspinEntry.quantityLabel.text = "1";
        }

        List<Unit> units = reward.GetUnits();
        for (int i = 0; i < units.Count; i++)
        {
            Unit unit = units[i];
            GameObject element = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(element);
            BundleContentsComponent entry = element.GetComponent<BundleContentsComponent>();
            entry.itemName.text = LanguageContext.GetServerLanguageEntry(unit.GetName());
            entry.quantityLabel.text = unit.Quantity.ToString();
            Sprite leaderIcon = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
            // A missing troop sprite leaves the prefab's icon in place rather than clearing it.
            if (leaderIcon != null)
            {
                entry.icon.sprite = leaderIcon;
            }
        }

        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            if (currency.Premium)
            {
                // The premium currency is already shown in the shards label, so it gets no row.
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
        // string.Format places the formatted ExtraValue into the localized text looked up for
        // extraValue.
        percentageLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(extraValue), CostUtils.LargeValueFormat(purchase.ExtraValue));
    }

    protected override string GetSpriteBackground(int style)
    {
        // A style of 9 gets the black-friday background; any other value gets the mega-pack one.
        if (style == 9)
        {
            return "sale_bg_blackfriday";
        }
        else
        {
            return "sale_bg_megapack";
        }
    }
}
