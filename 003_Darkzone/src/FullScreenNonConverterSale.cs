/*
 * Fills the converter-style sale layout that the panel uses for style 11 purchases. It follows the
 * same steps as the mega sale but has no extra-value label. The premium currency amount goes to
 * the shards label and old rows are destroyed. Rows are then built for the alliance cache, the
 * high-roller unlock, units, other currencies and items. Unlike the scroll-list sales it derives
 * from FullScreenBaseSale and keeps its own row list.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using System.Collections.Generic;
using Scripts.Purchasing;

public class FullScreenNonConverterSale : FullScreenBaseSale
{
    public Text shards;

    public GameObject itemContainer;
    public GameObject scrollingElement;

    /// <summary>
    /// Holds every row this component created so the next Init can destroy them; it starts empty
    /// and lives as long as the component.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);
        Reward reward = purchase.Reward;

        List<Currency> currencies = reward.GetCurrencies();
        // Stops at the first premium currency. Without one, the shards label is not touched, so it
        // keeps the previous sale's text.
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            if (currency.Premium)
            {
                shards.text = CostUtils.LargeValueFormat(currency.Quantity);
                break;
            }
        }

        // Removal has to come before the new rows, because the list is reused and would otherwise
        // hold both old and new rows.
        for (int i = 0; i < scrollElements.Count; i++)
        {
            Destroy(scrollElements[i]);
        }
        scrollElements.Clear();

        HandleAllianceCache(reward, itemContainer, scrollingElement, scrollElements);

        Player player = Player.GetCurrentPlayer();
        // For a player without high spin, tier 50 or higher adds a one-quantity unlock row with no
        // icon set.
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
            // A null troop sprite keeps the prefab icon.
            Sprite leaderIcon = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
            if (leaderIcon != null)
            {
                entry.icon.sprite = leaderIcon;
            }
        }

        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            // The premium currency already appears in the shards label.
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

        // Item icons use the large sprite for the item type derived from the subtype.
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

    protected override string GetSpriteBackground(int style)
    {
        // Same background whatever the style.
        return "sale_bg_converter";
    }
}
