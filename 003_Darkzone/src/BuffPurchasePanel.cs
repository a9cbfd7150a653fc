/*
 * Builds a scroll list of shop buff items the first time the panel is enabled, and on later
 * enables only refreshes the rows it already has. On the first fill it gathers items from three
 * shop categories, instantiates one element per item under the scroll view and keeps each
 * element's script. Later calls ask every kept element to redo its owned-or-cost state. The panel
 * blocks input and names the premium currency HUD object as its main HUD overlap.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using UnityEngine;
using UnityEngine.UI;

public class BuffPurchasePanel : WindowPanel
{
    public Transform scrollview;
    public GameObject scrollingElement;

    /// <summary>
    /// Stays null until InitList runs, and PopulateSpeedUpPanel uses that null check to choose
    /// between building rows once and refreshing them. No shown code removes rows, so the item set
    /// is fixed after the first build.
    /// </summary>
    List<BuffPurchaseScrollElement> speedUpItems;


    void OnEnable()
    {
        PopulateSpeedUpPanel();
    }

    public void PopulateSpeedUpPanel()
    {
        if (speedUpItems == null)
        {
            InitList();
            return;
        }

        UpdateList();
    }

    void UpdateList()
    {
        for (int i = 0; i < speedUpItems.Count; i++)
        {
            var item = speedUpItems[i];
            item.UpdateState();
        }
    }

    void InitList()
    {
        speedUpItems = new List<BuffPurchaseScrollElement>();

        List<MeltaTro.Data.Item> allItems = new List<MeltaTro.Data.Item>(); // The list of items we will fill with items from relevant categories

        var UsedShopCategories = new ShopCategoryType[] // Which categories do we want to display the items from?
        {
            ShopCategoryType.CombatBoosts, 
            ShopCategoryType.CurrencyBoosts, 
            ShopCategoryType.GatheringBuffs
        };

        MeltaTro.Data.Shop shop = GameManager.Instance.InstanceManager.Shop; 

        foreach (ShopCategoryType shopCategory in UsedShopCategories)
        {
            // A category that returns null is skipped and adds no rows. Items keep category order,
            // so combat boosts come first, then currency boosts, then gathering buffs.
            List<MeltaTro.Data.Item> items = shop.GetItems(shopCategory);

            if (items != null)
            {
                allItems.AddRange(items);
            }
        }

     

        for (int i = 0; i < allItems.Count; i++)
        {
            var item = allItems[i];

            GameObject newElement = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollview);
            BuffPurchaseScrollElement script = newElement.GetComponent<BuffPurchaseScrollElement>();
            script.Init(item);

            speedUpItems.Add(script);
        }
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel mainHudPanel = UIController.GetUIController().mainHudPanel;
        return new GameObject[] { mainHudPanel.premiumCurrencyHUDPanel.gameObject };
    }
}
