/*
 * Fills a full-screen sale panel that features two units. Init runs the base setup and puts the
 * first premium currency quantity into the shards label. It shows the reward's first two units
 * side by side. It then clears and rebuilds the scroll list held in the inherited scrollElements,
 * in this order: alliance caches, an optional high-roller row, non-premium currencies, then items.
 * GetSpriteBackground maps the purchase style to a background sprite name and has a fallback.
 */
using MeltaTro.Data;
using Scripts.Sales;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenUnitSale : FullScreenBaseScrollListSale
{
    public Text shards;
    public GameObject itemContainer;
    public GameObject scrollingElement;
    public Text unitValue;
    public Text unitName;
    public Image unitSprite;
    public Text unitValue2;
    public Text unitName2;
    public Image unitSprite2;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);

        Reward reward = purchase.Reward;
        List<Currency> currencies = reward.GetCurrencies();

        // Only the first premium currency is used. If none exists, the shards label is left
        // unchanged.
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            if (currency.Premium)
            {
                shards.text = CostUtils.LargeValueFormat(currency.Quantity);
                break;
            }
        }

        // Requires at least two units in the reward. Indexes 0 and 1 are featured and any further
        // units are not shown, since no loop below adds unit rows.
        List<MeltaTro.Data.Unit> unitList = reward.GetUnits();
        unitValue.text = CostUtils.LargeValueFormat(unitList[0].Quantity);
        unitName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(unitList[0].Name).ToUpper();
        unitSprite.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unitList[0].Subtype));

        unitValue2.text = CostUtils.LargeValueFormat(unitList[1].Quantity);
        unitName2.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(unitList[1].Name).ToUpper();
        unitSprite2.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unitList[1].Subtype));

        // Rows from a previous Init are destroyed and the inherited list is emptied before
        // rebuilding, so calling Init again does not stack duplicate rows.
        for (int i = 0; i < scrollElements.Count; i++)
        {
            Destroy(scrollElements[i]);
        }
        scrollElements.Clear();
        HandleAllianceCache(reward, itemContainer, scrollingElement, scrollElements);

        Player currentPlayer = Player.GetCurrentPlayer();
        // Adds the row only for a player without HighSpinEnabled and a purchase tier of 50 or
        // more. Its quantity is fixed at "1" and its icon stays as the prefab sets it.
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
            // List quantities use plain ToString, unlike the headline labels, which go through
            // LargeValueFormat.
            bundleContentsComponent.quantityLabel.text = currency.Quantity.ToString();

            // If no sprite is found for the currency subtype, the prefab's icon stays.
            Sprite sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(currency.Subtype));
            if (sprite != null)
            {
                bundleContentsComponent.icon.sprite = sprite;
            }
        }

        // Every reward item gets one row. Its icon comes from the item type derived from the
        // subtype.
        List<MeltaTro.Data.Item> items = reward.GetItems();
        for (int i = 0; i < items.Count; i++)
        {
            MeltaTro.Data.Item item = items[i];
            GameObject scrollElement = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(scrollElement);

            BundleContentsComponent bundleContentsComponent = scrollElement.GetComponent<BundleContentsComponent>();
            bundleContentsComponent.icon.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
            bundleContentsComponent.itemName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(item.GetName());
            bundleContentsComponent.quantityLabel.text = item.Quantity.ToString();
        }
    }

    /// <summary>
    /// Each style is checked on its own, so the order of the checks does not matter. Any style not
    /// listed falls back to the advanced prototype background.
    /// </summary>
    protected override string GetSpriteBackground(int style)
    {
        if (style == 4)
            return "sale_bg_halloween";

        if (style == 8)
            return "sale_bg_heavymech";

        if (style == 7)
            return "sale_bg_prototype";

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

        return "sale_bg_advprototype";
    }
}
