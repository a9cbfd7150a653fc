using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.UI;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;

namespace MeltaTro.UI
{
	// Container class for all shop stuff, this is also our scroll rect
	public class ItemsCategoryPanel : WindowPanel
	{
		// Element to spawn for buying items
		public GameObject scrollingComponent;
		public GameObject scrollingBundlesComponent;
		public GameObject scrollingLootBoxComponent;
		public InventoryPanel inventoryPanelScript;

		// header
		public Text panelHeader;

		// container for contents
		public Transform scrollView;
		public ScrollRect scrollRect;

		// Close button
		public Button closeButton;

		// open previous window button
		public Button backButton;

		// open inventory window button
		public Button inventoryButton;

		// Used for storing references so we can clean up after myself.
		protected List<GameObject> scrollElements;

		private ScrollResetRoutine scrollRoutine = null;

		#region Localization Entries
		[Translate("Item Store")]
		public const string itemStoreHeader = "item_store_header";
		#endregion Localization Entries

		#region Unity
		// Do the clicky thing setup
		public void Awake()
		{
			closeButton.onClick.AddListener(() => OnItemsCategoryButtonCloseClick());
			backButton.onClick.AddListener(() => OnItemsCategoryButtonBackClick());
			inventoryButton.onClick.AddListener(() => OnItemsCategoryButtonToInventoryClick());
			panelHeader.text = LanguageContext.GetScriptLanguageEntry(itemStoreHeader);
		}
		#endregion

		// External function for populating with a category
		public void PopulatePanel(MainShopCategoryType category)
		{
			// Retrieve all item types that align with this Main Shop Category
			ShopCategoryType[] itemTypes = EnumUtils.GetMainShopCategoryContents(category);

			PopulatePanel(itemTypes);
			// Set after PopulatePanel, whose ClearPanel resets the header to the plain store name.
			panelHeader.text = LanguageContext.GetScriptLanguageEntry(itemStoreHeader) + " - " + LanguageContext.GetScriptLanguageEntry(EnumUtils.GetMainShopCategoryName(category));
		}

		// Actually populate this bad boy after ensuring that we start clean
		public void PopulatePanel(ShopCategoryType[] includedCategories)
		{
			// Cleanup
			ClearPanel();

			// Validate
			if (includedCategories == null || includedCategories.Length <= 0)
			{
				LogUtils.Log("This category is empty.");
				return;
			}

			// Create a list to store elements in so we can clean up when we want to reset the panel
			scrollElements = new List<GameObject>();
			GameManager instance = GameManager.Instance;

			List<Item> items = new List<Item>();
			bool containsChests = false;
			Shop shop = instance.InstanceManager.Shop;

			// Retrieve a relevant list of all items that we want to add to the contents
			for (int i = 0; i < includedCategories.Length; i++)
			{
				// Once one included category is Chests, every item in the panel is drawn with
				// bundle or loot-box prefabs, even items from other categories.
				if (!containsChests)
				{
					// If this category contains chests we need to render them differently, chests have Item.contains. This allows us to only
					// have to check this once. Also it allows us to only check chests and nothing else instead of every item in the panel. 
					containsChests = includedCategories[i] == ShopCategoryType.Chests;
				}

				ShopCategoryType shopCategoryType = includedCategories[i];
				List<Item> shopItems = shop.GetItems(shopCategoryType);

				// Validate
				if (shopItems != null)
				{
					items.AddRange(shopItems);
				}
				else
				{
					LogUtils.Log("No items in category: " + shopCategoryType);
				}
			}

			for (int i = 0; i < items.Count; i++)
			{
				Item item = items[i];

				if (containsChests)
				{
					// If it's a loot box, render a loot box. Else set up a non-lootbox bundle.
					if (item.containsRandom != null && item.containsRandom.Count > 0)
					{
						GameObject lootBoxElement = UnityUtils.InstantiateFromPrefab(scrollingLootBoxComponent, scrollView);
						ScrollElementShopLootBox lootBoxElementScript = lootBoxElement.GetComponent<ScrollElementShopLootBox>();
						lootBoxElementScript.Init(item);

						scrollElements.Add(lootBoxElement);
					}
					else
					{
						GameObject gearBundleElement = UnityUtils.InstantiateFromPrefab(scrollingBundlesComponent, scrollView);
						ScrollElementShopExpanded gearBundleElementScript = gearBundleElement.GetComponent<ScrollElementShopExpanded>();
						gearBundleElementScript.Init(item);

						scrollElements.Add(gearBundleElement);
					}
				}
				else
				{
					GameObject scrollElementObject = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollView);
					ScrollElementShopExpanded scrollingElementScript = scrollElementObject.GetComponent<ScrollElementShopExpanded>();
					scrollingElementScript.Init(item);

					scrollElements.Add(scrollElementObject);
				}
			}
		}

		// Handle a buy button click
		public void OnBuyButtonClick(Item item, Text itemNumHave)
		{
			// Start by ensuring the player can buy the item with their current funds
			Player player = Player.GetCurrentPlayer();
			// Only cost level 0 is read. A null missing cost means the player can afford the item.
			List<Cost> currenciesCost = item.GetCosts(0); // Currency cost should always be 0, never higher.
			Cost costOfMissing = currenciesCost.GetMissingCost(player);

			if (costOfMissing == null)
			{
				// We can purchase it
				BaseTask buyItemTask = new BuyItemTask(item);
				if (!buyItemTask.Execute())
				{
					LogUtils.LogWarning("Failed to buy item: " + LanguageContext.GetServerLanguageEntry(item.Name));
					SoundManager.instance.PlayErrorSFX();
				}
				else
				{
					// Update how many items the player already has
					itemNumHave.enabled = true;
					itemNumHave.text = "Have: <b><color=#9AD5FE>" + player.Inventory.Quantity(item.Subtype) + "</color></b>";
					SoundManager.instance.PlayBuyPressSFX();
				}
			}
			else
			{
				// We can't purchase it we need more currency
				SoundManager.instance.PlayErrorSFX();
				SoundManager.instance.PlayWindowOpenSFX();

				// The missing cost's translated name is put into the error text through
				// string.Format.
				string currencyToBuySubtype = costOfMissing.GetTranslatedName();

				NotificationBox.Show(
					LanguageContext.GetScriptLanguageEntry("unable_to_buy_text"),
					string.Format(LanguageContext.GetScriptLanguageEntry("error_not_enough_currency_named_text"), currencyToBuySubtype),
					NotificationStyle.Attention, BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal, NotificationButtonStyle.DefaultButtonOk);
			}
		}

		// Go back to the previous panel
		public void OnItemsCategoryButtonBackClick()
		{
			ActivityManager.Back();
		}

		// Close the shop panel
		public void OnItemsCategoryButtonCloseClick()
		{
			ActivityManager.Close();
		}

		// Close shop panel and open inventory panel.

		public void OnItemsCategoryButtonToInventoryClick()
		{
			ActivityManager.Close(false);
			ActivityManager.Show(inventoryPanelScript);
		}

		// Reset scroll rect to top when reopened
		public void OnEnable()
		{
			// Does not start a second reset while one is still running.
			if (scrollRoutine == null || !scrollRoutine.IsRunning)
				scrollRoutine = scrollRect.ResetVertical(1f);
		}

		// Clean up and deactivate
		public void OnDisable()
		{
			// The rows are kept when another activity is still open, so going back to this panel
			// shows them without rebuilding.
			if (!ActivityManager.HasActivity())
			{
				ClearPanel();
			}
		}

		// Cleanup the existing panel before we re-populate it.
		private void ClearPanel()
		{
			panelHeader.text = LanguageContext.GetScriptLanguageEntry(itemStoreHeader);

			// The list is null until the first successful PopulatePanel call.
			if (scrollElements != null)
			{
				for (int pagesCount = 0; pagesCount < scrollElements.Count; pagesCount++)
				{
					Destroy(scrollElements[pagesCount]);
				}
				scrollElements.Clear();
			}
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
			{mainHUDPanel.premiumCurrencyHUDPanel.gameObject};
		}
	}


}
