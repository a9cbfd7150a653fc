/*
 * Tab strip for the inventory categories. Clicking a tab shows that tab's active look and switches
 * every other tab to its inactive look, which carries a marker when the category has new items. It
 * then asks the parent InventoryPanel to list that category. The last chosen category is kept, so
 * re-enabling the panel restores it; before any choice the panel falls back to Speedup.
 */
using System;
using System.Collections.Generic;

using BelsaNex.ClientUnity;

using MeltaTro.Data;
using MeltaTro.UI;

using UnityEngine;
using UnityEngine.UI;


public class InventoryCategoryPanel:MonoBehaviour {
    public InventoryCategoryPanelButton speedUpButton;
    public InventoryCategoryPanelButton resourcesButton;
    public InventoryCategoryPanelButton buffsButton;
    public InventoryCategoryPanelButton specialButton;
    public InventoryCategoryPanelButton warButton;
    public InventoryCategoryPanelButton heroButton;
    public InventoryCategoryPanelButton componentsButton;
    public InventoryCategoryPanelButton craftingButton;
    public InventoryCategoryPanelButton gearButton;
    public InventoryCategoryPanelButton bundlesButton;

    public InventoryPanel parentPanel;

    /// <summary>
    /// Built in Start from the ten serialized buttons, so it stays null until Start has run.
    /// </summary>
    private InventoryCategoryPanelButton[] buttons;
    /// <summary>
    /// None means no category has been chosen yet; it is only changed through UpdateItemList.
    /// </summary>
    private MainShopCategoryType lastCategory = MainShopCategoryType.None;

    private void Start() {
        buttons = new InventoryCategoryPanelButton[] { speedUpButton, resourcesButton, buffsButton,
            specialButton, warButton, heroButton, componentsButton, craftingButton, gearButton,
            bundlesButton };

        foreach ( InventoryCategoryPanelButton categoryButton in buttons ) {
            // Copied to a local so each listener captures the category its button had when Start
            // ran.
            MainShopCategoryType type = categoryButton.itemType;

            categoryButton.button.onClick.AddListener(delegate {
                UpdateButtons(type);
            });
        }
        UpdateButtons(MainShopCategoryType.Speedup);
    }

    private void OnEnable() {
        // Unity calls OnEnable before Start on the first activation, when buttons is still null;
        // the null check skips that call and leaves the first selection to Start.
        if ( lastCategory != MainShopCategoryType.None ) {
            UpdateButtons(lastCategory);
        }
        else if ( buttons != null ) {
            UpdateButtons(MainShopCategoryType.Speedup);
        }
    }

    /**
       * Remembers the selected category and updates the inventory list
       */
    private void UpdateItemList(MainShopCategoryType itemType) {
        lastCategory = itemType;
        this.parentPanel.UpdateInventoryList(itemType);
    }

    /**
       * Summary: Called by on Enable, this sets the correct states for buttons
       * and updates the selected panels
       * 
       * @param newCategory Category type
       */
    private void UpdateButtons(MainShopCategoryType newCategory) {
        foreach ( InventoryCategoryPanelButton categoryButton in buttons ) {
            // Only the tabs that are not selected get their new-item marker refreshed; the
            // selected tab's marker keeps whatever state it had.
            if ( newCategory != categoryButton.itemType ) {
                categoryButton.activePanel.SetActive(false);
                categoryButton.inactivePanel.SetActive(true);
                // Check if the player has any 'new' items here
                categoryButton.SetNew(ContainsNewItems(categoryButton.itemType));
            }
            else {
                categoryButton.activePanel.SetActive(true);
                categoryButton.inactivePanel.SetActive(false);
            }
        }

        //update the inventory list
        UpdateItemList(newCategory);
    }

    /// <summary>
    /// Returns true as soon as one stocked item that the handler marks as new belongs to any shop
    /// category grouped under the given main category. An empty inventory or no match gives false.
    /// </summary>
    private bool ContainsNewItems(MainShopCategoryType categoryType) {
        Player player = Player.GetCurrentPlayer();
        IEnumerable<Item> items = player.Inventory.GetItems();
        ShopCategoryType[] contents =
            EnumUtils.GetMainShopCategoryContents(categoryType);
        InventoryItemHandler itemHandler = player.Controller.inventoryItemHandler;

        foreach ( Item item in items ) {
            // Zero or negative quantities count as not owned, so those items never light the
            // marker.
            if ( item.Quantity <= 0 ) {
                continue;
            }

            if ( !itemHandler.IsNewItem(item.Subtype, item.Level) ) {
                continue;
            }

            for ( int i = 0; i < contents.Length; i++ ) {
                if ( item.Category.Subtype.Equals(EnumUtils.
                        GetItemCategory(contents[i])) ) {
                    return true;
                }
            }
        }

        return false;
    }
}
