using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Localization;
using System.Linq;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using MeltaTro.UI;
using MeltaTro.Scene;
using MeltaTro.Localization;
using System;

namespace MeltaTro.UI
{
	public class InventoryPanel : WindowPanel, IUseItemContainer
	{

		// *****************************************
		// ELEMENTS NECESSARY TO FULLY POPULATE PANEL
		// *****************************************

		// prefab for basic, scrolling element
		public GameObject scrollElement;

		public GameObject lootBoxScrollElement;

		public GameObject gearScrollElement;

		// where to container scrolling list
		public Transform scrollView;

		public Text panelHeader;

		// Close button, buy button, search button
		public Button closeButton;

		// open shop window button
		public Button shopButton;

		// search button
		public Button searchButton;

		// Search button 'pushed' sprites
		public Sprite searchButtonActiveSprite;

		public Sprite searchButtonInactiveSprite;

		// active search entry field
		public InputField searchField;

		// what type of item to search for
		public DropdownCustomisation itemFilterDropdown;

		// parent of search panel
		public GameObject searchPanel;

		// main panel size
		public RectTransform mainPanelRectTrans;

		// The panel which tells you that you opened a bundle
		private GameObject bundleOpenedToast;
		public GameObject bundleOpenedToastPrefab;

		// Stored references to all elements for cleanup
		private List<GameObject> scrollElements = new List<GameObject>();

		#region Awake
		public void Awake()
		{
			closeButton.onClick.AddListener(() => OnInventoryButtonCloseClick());
			shopButton.onClick.AddListener(() => OnInventoryButtonShopClick());
		}
		#endregion

		#region Getters (they find us the stuff)
		// return the scroll element
		private ScrollElementInventory GetScrollElement(Item item)
		{
			return GetScrollElement(item.Subtype);
		}

		private ScrollElementInventory GetScrollElement(string itemSubtype)
		{
			for (int i = 0; i < scrollElements.Count; i++)
			{
				ScrollElementInventory script = scrollElements[i].GetComponent<ScrollElementInventory>();

				if (script.GetItem().Subtype.Equals(itemSubtype))
				{
					return script;
				}
			}
			return null;
		}
		#endregion

		#region Item Handling
		// Handle opening a bundle
		public void HandleBundleItem(Item item)
		{
			List<Item> contents = item.contains;
			for (int i = 0; i < contents.Count; i++)
			{
				Item containedItem = contents[i];
				ScrollElementInventory containedScript = this.GetScrollElement(containedItem);
				if (containedScript != null)
				{
					containedScript.Refresh();
				}
			}

			// If we haven't spawned the toast, spawn it.
			if (bundleOpenedToast == null)
			{
				bundleOpenedToast = GameObject.Instantiate(bundleOpenedToastPrefab);
			}
			// And let it know that we have opened a bundle
			BundleOpenedToastPanel toast = bundleOpenedToast.GetComponent<BundleOpenedToastPanel>();
			toast.Init(item);
			// Set it to animate and destroy itself
			ToastAreaPanel.BeginDisplay(toast);
		}

		// Handle opening a lootbox
		public void HandleLootBoxItem(Item item, int quantity)
		{
			UsePlayerItemTask task = new UsePlayerItemTask(item, quantity);

			UIController controller = UIController.GetUIController();
			controller.mainHudPanel.lootBoxRewardPanel.Init(task, item, item.Name, quantity);

			// Bring up the shiny rewards ui. This will also use the lootbox when
			// it gets confirmed.
			ActivityManager.Show(controller.mainHudPanel.lootBoxRewardPanel);
		}

		// When an item is locked with a level requirement that isn't met
		public void OnInventoryButtonUseDisabledClick(ScrollElementInventory element)
		{
			element.litePanel.gameObject.SetActive(true);
		}

		public void UpdateItemComponent(string itemSubtype)
		{
			// Retrieve the inventory and check it for item
			Player player = Player.GetCurrentPlayer();
			if (player == null)
			{
				return;
			}

			ScrollElementInventory script = GetScrollElement(itemSubtype);
			if (script == null)
			{
				// item isn't in panel, don't bother updating it. Only update when focus exists.
				return;
			}

			long quantity = player.Inventory.Quantity(itemSubtype);

			// At zero the row is taken out of scrollElements before it is destroyed, so later
			// lookups never touch a destroyed object.
			if (quantity == 0)
			{
				scrollElements.Remove(script.gameObject);
				Destroy(script.gameObject);
			}
			else
			{
				script.Refresh();
			}

		}

		// general purpose use item callback
		public void OnInventoryButtonUseClick(UseItemTask useItemTask, GameObject scrollingObject)
		{
			ScrollElementInventory script = scrollingObject.GetComponent<ScrollElementInventory>();
			Item item = script.GetItem();

			// For loot boxes the task passed in is replaced, and the use is left to the reward
			// panel. Other items run their task right here.
			if (item.containsRandom.Count > 0)
			{
				// Do this because the useItemTask isn't rebuilt on use count change.
				useItemTask = new UsePlayerItemTask(item, script.GetNumUsed());
				if (!useItemTask.Validate())
				{
					LogUtils.LogError("Unable to validate item task!");
					return;
				}
			}
			else
			{
				// Enable offering multiple items at a time
				if (ItemUtils.CanUseMultipleItems(item))
				{
					Player player = Player.GetCurrentPlayer();
					int quantity = player.Inventory.Quantity(item.Subtype);
					// With more than one owned, the multiple-use panel takes over and calls back
					// into this method, so nothing is used or updated on this pass.
					if (quantity > 1)
					{
						// spawn the multiple item use panel and set the values on it. It will
						// return us to this very function.
						UIController controller = UIController.GetUIController();
						controller.mainHudPanel.multipleItemUsePanel.SetItem(this, item, useItemTask);
						ActivityManager.Show(controller.mainHudPanel.multipleItemUsePanel, PanelType.Attention);
						return;
					}
				}

				if (!useItemTask.Execute())
				{
					LogUtils.LogError("Unable to use item task!");

					string titleText = LanguageContext.GetScriptLanguageEntry("error_text");
					string bodyText = LanguageContext.GetScriptLanguageEntry("shop_item_use_error");
					NotificationBox.Show(titleText, bodyText, NotificationStyle.Attention, BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal, NotificationButtonStyle.DefaultButtonOk);
					return;
				}
			}

			if (item.contains.Count > 0)
			{
				// This only refreshes rows and shows the toast; the bundle was already used by the
				// task above.
				HandleBundleItem(script.GetItem());
			}

			if (item.containsRandom.Count > 0)
			{
				// We use the script again as we may have changed it so grab it fresh.
				ScrollElementInventory inventoryElement = scrollingObject.GetComponent<ScrollElementInventory>();
				HandleLootBoxItem(item, inventoryElement.GetNumUsed());
			}

			// The row's quantity drops by the number used. For example, 5 owned and 2 used leaves
			// 3. Using all of them removes the row and its listeners.
			int oldQuantity = script.GetQuantity();

			// Quantity is the inventory quantity, while num used is the quantity we will use.
			if (oldQuantity > script.GetNumUsed())
			{
				int newQuantity = oldQuantity - script.GetNumUsed();
				script.SetQuantity(newQuantity);
			}

			else if (oldQuantity == script.GetNumUsed())
			{
				script.useButton.onClick.RemoveAllListeners();
				scrollElements.Remove(scrollingObject);
				Destroy(scrollingObject);
			}
			else
			{
				// should not happen
				LogUtils.Log("Error on quantity");

			}
		}
		#endregion

		// close inventory panel
		public void OnInventoryButtonCloseClick()
		{
			ActivityManager.Close();
		}

		// Retrieve all inventory items that match the given types and display them using this panel
		public void UpdateInventoryList(MainShopCategoryType type)
		{
			SoundManager.instance.PlayTabPressSFX();

			// Clear the current view
			ClearList();

			// Retrieve the actual subtypes that we'll match against when sorting item.category
			ShopCategoryType[] searchTags = EnumUtils.GetMainShopCategoryContents(type);

			Player currentPlayer = Player.GetCurrentPlayer();

			// Get all items in inventory
			IEnumerable<Item> items = currentPlayer.Inventory.GetItems();

			// Sort item by rarity for gear/crafting menu
			List<Item> sortedItems = items.ToList();
			// Equipped gear is added to the list only for the Gear tab, so worn items show next to
			// owned ones.
			if (type == MainShopCategoryType.Gear)
			{
				Hero hero = currentPlayer.GetHero();
				// Add all equipped items when the hero exists and isn't captured or dead
				if (hero != null && !hero.IsCapturedOrDead())
				{
					sortedItems.AddRange(hero.equipped);
				}
				sortedItems = currentPlayer.Inventory.SortItemsByRarity(sortedItems);
			}
			else if (type == MainShopCategoryType.Crafting)
			{
				sortedItems = currentPlayer.Inventory.SortItemsByRarity(sortedItems);
			}

			// Sort items into new and old.
			List<Item> oldItems = new List<Item>();
			List<Item> newItems = new List<Item>();
			foreach (Item item in sortedItems)
			{
				// Ignore items we do not have quantity for
				if (item.Quantity <= 0)
				{
					continue;
				}

				// Search for the item with the matching asset
				bool matchingTag = false;
				for (int tagCount = 0; tagCount < searchTags.Length; tagCount++)
				{
					if (item.Category.Subtype.Equals(EnumUtils.GetItemCategory(searchTags[tagCount])))
					{
						matchingTag = true;
					}

					if (matchingTag)
					{
						// Add item to correct item ordering, note this is not broken as the search item only returns true for one of the two
						if (currentPlayer.Controller.inventoryItemHandler.IsNewItem(item.Subtype, item.Level))
						{
							newItems.Add(item);
						}
						else
						{
							oldItems.Add(item);
						}
						break;
					}
				}
			}

			// Add all new items first
			foreach (Item item in newItems)
			{
				if (item.Category.Subtype == "category_gear")
				{
					// Each gear piece gets its own row. For example, a quantity of 3 makes three
					// rows, and all of them show the new flag.
					for (int i = 0; i < item.Quantity; i++)
						AddGearElement(item);
				}
				else if (item.containsRandom != null && item.containsRandom.Count > 0)
					AddLootBoxElement(item);
				else
					AddElement(item);
			}

			// Then add old ones
			foreach (Item item in oldItems)
			{
				if (item.Category.Subtype == "category_gear")
				{
					for (int i = 0; i < item.Quantity; i++)
						AddGearElement(item);
				}
				else if (item.containsRandom != null && item.containsRandom.Count > 0)
					AddLootBoxElement(item);
				else
					AddElement(item);
			}
		}

		// close inv panel, open items panel
		public void OnInventoryButtonShopClick()
		{
			ActivityManager.Close(false);
			UIController uiController = UIController.GetUIController();
			ItemsPanel shopItemsPanel = uiController.mainHudPanel.itemsPanel.gameObject.GetComponent<ItemsPanel>();
			ActivityManager.NewActivity(shopItemsPanel);
		}

		// when the panel opens again, update the new items count
		public void OnEnable()
		{
			// The HUD new-item counter is reset whenever the panel opens, before any row has been
			// seen.
			UIController controller = UIController.GetUIController();
			controller.mainHudPanel.GetCurrentHUD().itemsHUDPanel.ResetNewItemCount();
		}

		// destroy listing stuff before shutting down panel, good to do
		public void OnDisable()
		{
			ClearList();
		}

		// when a new update is made to the player data files (through interacting with the shop or through interacting with the inventory),
		// destroy the existing inventory window contents so we can insert new inventory window contents to reflect the changes.
		private void ClearList()
		{
			// Listeners are removed before each row is destroyed, so clicks queued for a dying row
			// do not use items.
			for (int pagesCount = 0; pagesCount < scrollElements.Count; pagesCount++)
			{
				if (scrollElements[pagesCount].GetComponent<ScrollElementInventory>() != null)
				{
					ScrollElementInventory prefab = scrollElements[pagesCount].GetComponent<ScrollElementInventory>();
					if (prefab.useButton != null)
					{
						prefab.useButton.onClick.RemoveAllListeners();
					}
				}
				Destroy(scrollElements[pagesCount]);
			}

			// clear it, prepare for new elements.
			scrollElements.Clear();
		}

		// add new inventory item to the contents list
		private void AddElement(Item item)
		{
			// Inflate prefab
			GameObject scrollElementPrefab = UnityUtils.InstantiateFromPrefab(scrollElement, scrollView);
			ScrollElementInventory scrollingElementScript = scrollElementPrefab.GetComponent<ScrollElementInventory>();
			InventoryItemHandler itemHandler = Player.GetCurrentPlayer().Controller.inventoryItemHandler;

			// Cache early so we don't lose track
			scrollElements.Add(scrollElementPrefab);

			scrollingElementScript.Init(item);

			if (itemHandler.IsNewItem(item.Subtype, item.Level))
			{
				// Showing the row clears the new flag. Opening the tab again shows the item as
				// seen.
				scrollingElementScript.SetNewItem();
				// Remove the new element.
				itemHandler.ItemSeen(item.Subtype, item.Level);
			}

			// Return the use item task so we can allow it to be changed by item details
			UseItemTask task = ItemUtils.IdentifyItemTaskType(item);
			if (task == null)
			{
				// all items with a task should have a click handler, disabled items can look clickable, without opening the details
				ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, scrollingElementScript.useButton);
				scrollingElementScript.useButton.onClick.AddListener(() => OnInventoryButtonUseDisabledClick(scrollingElementScript));
			}
			else
			{
				scrollingElementScript.useButton.onClick.AddListener(() => OnInventoryButtonUseClick(task, scrollElementPrefab));
			}
		}

		private void AddLootBoxElement(Item item)
		{
			// Inflate prefab
			GameObject scrollElementPrefab = UnityUtils.InstantiateFromPrefab(lootBoxScrollElement, scrollView);
			ScrollElementInventoryLootBox scrollingElementScript = scrollElementPrefab.GetComponent<ScrollElementInventoryLootBox>();
			InventoryItemHandler itemHandler = Player.GetCurrentPlayer().Controller.inventoryItemHandler;

			// Cache early so we don't lose track
			scrollElements.Add(scrollElementPrefab);

			scrollingElementScript.Init(item);

			if (itemHandler.IsNewItem(item.Subtype, item.Level))
			{
				scrollingElementScript.SetNewItem();
				// Remove the new element.
				itemHandler.ItemSeen(item.Subtype, item.Level);
			}

			// Return the use item task so we can allow it to be changed by item details
			UseItemTask task = ItemUtils.IdentifyItemTaskType(item);
			if (task == null)
			{
				// all items with a task should have a click handler, disabled items can look clickable, without opening the details
				ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, scrollingElementScript.useButton);
				scrollingElementScript.useButton.onClick.AddListener(() => OnInventoryButtonUseDisabledClick(scrollingElementScript));
			}
			else
			{
				scrollingElementScript.useButton.onClick.AddListener(() => OnInventoryButtonUseClick(task, scrollElementPrefab));
			}
		}

		private void AddGearElement(Item gear)
		{
			// Inflate prefab
			GameObject scrollElementPrefab = UnityUtils.InstantiateFromPrefab(gearScrollElement, scrollView);
			ComponentGearPanel scrollingElementScript = scrollElementPrefab.GetComponent<ComponentGearPanel>();
			InventoryItemHandler itemHandler = Player.GetCurrentPlayer().Controller.inventoryItemHandler;

			// Cache early so we don't lose track
			scrollElements.Add(scrollElementPrefab);

			scrollingElementScript.SetGear(gear, false);
			// Equipping gear rebuilds the whole Gear tab, because equipped and owned items move
			// between lists.
			scrollingElementScript.EquipClicked += RefreshTab;

			if (itemHandler.IsNewItem(gear.Subtype, gear.Level))
			{
				scrollingElementScript.SetNewItem();

				// Remove the new element.
				itemHandler.ItemSeen(gear.Subtype, gear.Level);
			}
		}

		private void RefreshTab()
		{
			UpdateInventoryList(MainShopCategoryType.Gear);
		}

		public override bool BlockInput()
		{
			return true;
		}

		// Used as part of escape key behavior.
		public override GameObject[] GetMainHudBGOverlapObjects()
		{
			MainHUDPanel mainHUDPanel = UIController.GetUIController().mainHudPanel;
			return new GameObject[]
			{mainHUDPanel.GetCurrentHUD().mainCurrencyHUDPanel.gameObject};
		}
	}

}
