/*
 * Shows a hero-equipment bundle by reusing the normal sale layout and changing only two steps that
 * its Init calls. The product name is always white. Any reward item with random contents leaves
 * the scrolling list and fills a dedicated loot-box panel with an info button. Tapping that button
 * opens the loot-box percentage panel for the item's subtype.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using System.Collections.Generic;
using Scripts.Purchasing;

public class FullScreenHeroEquipmentSale : FullScreenNormalSale
{
    public Button infoButton;

    public Text lootBoxQuantity;
    public Text lootBoxName;
    public Image lootBoxImage;

    public override void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        base.Init(fullScreenSalePanel, sale, purchase);
    }

    protected override void ProductNameColor(Purchase purchase)
    {
        productName.color = Color.white;
    }

    /// <summary>
    /// Called from the inherited Init after the currency rows are built. An item counts as a loot
    /// box when its containsRandom list is non-null and non-empty. Every other item becomes a
    /// scroll row, as in the base version.
    /// </summary>
    protected override void HandleItems(Reward reward)
    {
        List<Item> items = reward.GetItems();
        for (int i = 0; i < items.Count; i++)
        {
            Item item = items[i];
            if (item.containsRandom != null && item.containsRandom.Count > 0)
            {
                PopulateLootBox(item);
            }
            else
            {
                GameObject element = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
                scrollElements.Add(element);
                BundleContentsComponent entry = element.GetComponent<BundleContentsComponent>();
                entry.icon.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
                entry.itemName.text = LanguageContext.GetServerLanguageEntry(item.GetName());
                entry.quantityLabel.text = item.Quantity.ToString();
            }
        }
    }

    /// <summary>
    /// There is only one set of loot-box widgets, so if a reward held two loot-box items, only the
    /// last one would remain shown.
    /// </summary>
    private void PopulateLootBox(Item item)
    {
        lootBoxName.text = LanguageContext.GetServerLanguageEntry(item.Name).ToUpper();
        lootBoxQuantity.text = item.Quantity.ToString();
        lootBoxImage.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));

        // Handlers from earlier Inits are cleared first, so the button only opens the current
        // loot box.
        infoButton.onClick.RemoveAllListeners();
        infoButton.onClick.AddListener(() => {
            OnLootBoxInfoClick(item);
        });
    }

    public void OnLootBoxInfoClick(Item item)
    {
        UIController uiController = UIController.GetUIController();
        MoldManager moldManager = MoldManager.Get();
        ItemMold mold = moldManager.GetMold<ItemMold>(item.Subtype);
        uiController.mainHudPanel.LootBoxPercentageInformationPanel.Init(mold);
        ActivityManager.Show(uiController.mainHudPanel.LootBoxPercentageInformationPanel, PanelType.INFORMATION, false);
    }

    /// <summary>
    /// Returns the same background for every style.
    /// </summary>
    protected override string GetSpriteBackground(int style)
    {
        return "sale_bg_armorysupplies";
    }
}
