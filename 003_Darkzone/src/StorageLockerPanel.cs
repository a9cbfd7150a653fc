/*
 * Shows the player's stored items for one armory category in a scroll view. Crafting components
 * get one card each, and gear gets one card per unit of quantity. UpdateInventoryGearComponents
 * puts the hero's equipped items ahead of the rarity-sorted inventory, filters by category, and
 * adds items still marked new before the rest. Pressing equip on a gear card calls
 * RefreshGearItemsList, which puts the newly equipped item on top and rebuilds for the category
 * kept in previousCategory. A banner shows while the hero is captured.
 */
using BelsaNex.ClientUnity.UI.Panels;
using MeltaTro.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StorageLockerPanel : Panel
{
    public GameObject gearComponentPanel;
    public GameObject craftingComponentPanel;

    public GameObject scrollView;
    public GameObject heroAwayHolder;

    private List<GameObject> scrollElements = new List<GameObject>();

    private HeroArmoryCategoryType previousCategory;

    private void OnEnable()
    {
        Player playerInfo = Player.GetCurrentPlayer();

        // The banner is shown only when a captured hero exists, and is hidden again on disable.
        if (playerInfo.GetHeroCapturedByEnemy() != null)
        {
            heroAwayHolder.SetActive(true);
        }
    }

    private void OnDisable()
    {
        heroAwayHolder.SetActive(false);
    }

    public void UpdateInventoryGearComponents(HeroArmoryCategoryType gearComponentType)
    {
        SoundManager.instance.PlayTabPressSFX();

        // Stored so RefreshGearItemsList can rebuild the same category after an equip.
        previousCategory = gearComponentType;

        Player playerInfo = Player.GetCurrentPlayer();
        IEnumerable<Item> playerInventory = playerInfo.Inventory.GetItems();
        List<Item> equippedItemList = playerInventory.ToList();

        Hero hero = playerInfo.GetHero();
        if (hero == null)
        {
            hero = playerInfo.GetHeroCapturedByEnemy();
        }
        // The inventory is sorted by rarity, then the hero's equipped items are inserted at the
        // front, so within each new or seen group equipped gear comes first.
        equippedItemList = playerInfo.Inventory.SortItemsByRarity(equippedItemList);
        equippedItemList.InsertRange(0, hero.equipped);

        List<Item> nonNewList = new List<Item>();
        List<Item> NewItemList = new List<Item>();

        UnityUtils.ClearGameObjectList(scrollElements);

        foreach (Item item in equippedItemList)
        {
            // Entries with no quantity are skipped, so an emptied stack leaves no card.
            if (item.Quantity <= 0)
            {
                continue;
            }

            bool gearCategory = false;

            // The crafting category matches on the category subtype. Every other category matches
            // on the item's slot subtype, and items with no slot are skipped.
            if (gearComponentType == HeroArmoryCategoryType.CraftingComponent)
            {
                if (item.Category.Subtype == "category_craftingcomponents")
                {
                    if (playerInfo.Controller.inventoryItemHandler.IsNewItem(item.Subtype, item.Level))
                    {
                        NewItemList.Add(item);
                    }
                    else
                    {
                        nonNewList.Add(item);
                    }
                }
            }

            else if (item.Slot != null)
            {
                if (item.Slot.Subtype.Equals(EnumUtils.GetGearComponentCategory(gearComponentType)))
                {
                    gearCategory = true;
                }

                if (gearCategory)
                {
                    if (playerInfo.Controller.inventoryItemHandler.IsNewItem(item.Subtype, item.Level))
                    {
                        NewItemList.Add(item);
                    }
                    else
                    {
                        nonNewList.Add(item);
                    }
                }
            }
        }

        // New items are added before seen ones. A gear stack of quantity 3 gives three cards.
        foreach (Item item in NewItemList)
        {
            if (item.Category.Subtype == "category_craftingcomponents")
            {
                AddElement(item);
            }
            else
            {
                for (int i = 0; i < item.Quantity; i++)
                {
                    AddGearElement(item, false);
                }
            }
           
        }

        foreach (Item item in nonNewList)
        {
            if (item.Category.Subtype == "category_craftingcomponents")
            {
                AddElement(item);
            }
            else
            {
                for (int i = 0; i < item.Quantity; i++)
                {
                    AddGearElement(item, false);
                }
            }

        }
    }

    private void AddElement(Item item)
    {
        GameObject craftingItemPanelObject = UnityUtils.Instantiate(craftingComponentPanel, scrollView);
        ScrollElementInventory scrollingCraftingElement = craftingItemPanelObject.GetComponent<ScrollElementInventory>();
        InventoryItemHandler itemHandler = Player.GetCurrentPlayer().Controller.inventoryItemHandler;

        scrollElements.Add(craftingItemPanelObject);

        scrollingCraftingElement.Init(item);

        // Showing a new item marks it seen at once. For a new stack of 3 gear units, only the
        // first card gets the new mark.
        if (itemHandler.IsNewItem(item.Subtype, item.Level))
        {
            scrollingCraftingElement.SetNewItem();

            itemHandler.ItemSeen(item.Subtype, item.Level);
        }
    }

    private void AddGearElement(Item item, bool SetToTop)
    {
        GameObject gearComponentPanelObject = UnityUtils.Instantiate(gearComponentPanel, scrollView);
        if(SetToTop)
        {
            // Only the refresh path asks for the card to move to the top of the scroll view.
            UnityUtils.MoveToTop(gearComponentPanelObject);
        }
        ComponentGearPanel scrollingElementScript = gearComponentPanelObject.GetComponent<ComponentGearPanel>();
        InventoryItemHandler itemHandler = Player.GetCurrentPlayer().Controller.inventoryItemHandler;

        scrollElements.Add(gearComponentPanelObject);

        scrollingElementScript.SetGear(item, false);

        // Each gear card's equip button refreshes the list with that card as its argument.
        scrollingElementScript.equipButton.onClick.AddListener(() => RefreshGearItemsList(scrollingElementScript));

        if (itemHandler.IsNewItem(item.Subtype, item.Level))
        {
            scrollingElementScript.SetNewItem();

            itemHandler.ItemSeen(item.Subtype, item.Level);
        }
    }

    /// <summary>
    /// Replaces the clicked card with one for the item now equipped in that slot, placed at the
    /// top. The list is then rebuilt for the last category, so the cards match the inventory again.
    /// </summary>
    public void RefreshGearItemsList(ComponentGearPanel panelScript)
    {
        Player playerInfo = Player.GetCurrentPlayer();
        if (playerInfo == null)
        {
            return;
        }

        Hero hero = playerInfo.GetHero();
        if (hero == null)
        {
            hero = playerInfo.GetHeroCapturedByEnemy();
        }

        // The clicked card is destroyed and removed from tracking before the card for the item now
        // in that slot is added on top.
        Destroy(panelScript.gameObject);
        scrollElements.Remove(panelScript.gameObject);
        AddGearElement(hero.GetEquippedItem(panelScript.Gear.Slot), true);

        UpdateInventoryGearComponents(previousCategory);
    }
    public override bool BlockInput()
    {
        return false;
    }
}
