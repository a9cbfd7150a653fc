using System;
using System.Collections.Generic;
using System.Linq;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop screen for items priced in alliance currency; the balance label follows currency changes
/// and alliance help events.
/// </summary>
public class AllianceStorePanel : WindowPanel
{
	public AllianceCurrencyHelpPanel allianceCurrencyHelpPanelScript;
	public GameObject scrollElement;
	public Transform scrollView;
	public Text allianceCurrency;
	public Button helpButton;

	private List<GameObject> scrollElements = new List<GameObject>();
	private CurrencySet subscribedCurrencySet;

	/// <summary>
	/// Subscribes only once, in Awake, and only when a player and currency set already exist at
	/// that point; the subscription is removed in OnDestroy.
	/// </summary>
	public void Awake()
	{
		Player player = Player.GetCurrentPlayer();
		if (player != null && player.CurrencySet != null)
		{
			subscribedCurrencySet = player.CurrencySet;
			subscribedCurrencySet.CurrencyChanged += OnCurrencyChanged;
		}
	}

	public override void OnDestroy()
	{
		if (subscribedCurrencySet != null)
		{
			subscribedCurrencySet.CurrencyChanged -= OnCurrencyChanged;
			subscribedCurrencySet = null;
		}
		base.OnDestroy();
	}

	void OnCurrencyChanged(object sender, EventArgs e)
	{
		UpdateValues ();
	}

	public void Init(MainShopCategoryType mainShopType)
	{
		PopulateStorePanel(mainShopType);
	}

	//----------------------------------------------------------------------------------------------
	// PRIVATE FUNCTIONS
	//----------------------------------------------------------------------------------------------
	private void PopulateStorePanel(MainShopCategoryType mainShopType)
	{
		// delete scroll views and re-populate every time panel is re-opened
		// (instead of using update fnx) since we don't double-display elements
		// with popups or changes like for normal store (e.g. alliance requirements)
		UnityUtils.ClearGameObjectList(scrollElements);

		// An item is listed only if it is priced in alliance currency and also belongs to one of
		// the categories of the given main shop type.
		List<Item> allianceList = new List<Item>();
		Shop shop = GameManager.Instance.InstanceManager.Shop;
		List<Item> currencyItemList = shop.GetItems(CurrencyType.Alliance);

		ShopCategoryType[] mainShopCategories = EnumUtils.GetMainShopCategoryContents(mainShopType);
		bool isChestShopType = false;
		// Once a Chests category is seen, isChestShopType stays true for the rest of the loop.
		for (int i = 0; i < mainShopCategories.Length; ++i)
		{
			if (!isChestShopType)
				isChestShopType = mainShopCategories[i] == ShopCategoryType.Chests;
			
			ShopCategoryType category = mainShopCategories[i];
			List<Item> subList = shop.GetItems (category);
			// A category with no item list is skipped instead of failing the whole panel.
			if (subList != null)
			{
				allianceList.AddRange (subList);
			}
		}

		// Intersect keeps the order of currencyItemList and drops duplicates, so an item in two
		// categories appears only once.
		List<Item> items = Enumerable.ToList(Enumerable.Intersect(currencyItemList, allianceList));

		for (int i = 0; i < items.Count; i++)
		{
			Item item = items[i];
			GameObject newElement = UnityUtils.InstantiateFromPrefab (scrollElement, scrollView);
			ScrollElementShopExpanded script = newElement.GetComponent<ScrollElementShopExpanded>();
			script.Init(item, CurrencyType.Alliance);

			scrollElements.Add(newElement);
		}
	}

	private void OnBuyButtonClick(Item item, Text itemNumHave)
	{
		Player player = Player.GetCurrentPlayer();
		int costIndex = item.GetItemCostIndex (CurrencyType.Alliance); // for chests, this could select between multiple cost options
		List<Cost> costs = item.GetCosts(costIndex);
		// A null missing cost means the player can pay every cost at costIndex.
		Cost missingCost = costs.GetMissingCost(player);
		if (missingCost == null)
		{
			BaseTask buyTask = new BuyItemTask(item.Subtype, costIndex); // for chests, this subtype could be different from current main shop type
			if (!buyTask.Execute())
			{
				LogUtils.LogWarning("Failed to buy item: " + LanguageContext.GetServerLanguageEntry(item.Name));
                SoundManager.instance.PlayErrorSFX();
			}
            else
            {
                itemNumHave.enabled = true;
                // The owned count is read after the buy task succeeds, so it shows the quantity
                // including the item just bought.
                itemNumHave.text = string.Format(LanguageContext.GetScriptLanguageEntry("shop_have_item_number"),
                    "<color=#9AD5FE><b>" + player.Inventory.Quantity(item.Subtype) + "</b></color>");

				SoundManager.instance.PlayBuyPressSFX();
            }
		}
		else 
		{
            SoundManager.instance.PlayErrorSFX();
			var missingCostType = missingCost.GetTranslatedName();

			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("unable_to_buy_text"),
					string.Format(LanguageContext.GetScriptLanguageEntry("error_not_enough_currency_named_text"), missingCostType),
					NotificationStyle.Attention, NotificationBoxDisplayType.Normal, NotificationButtonStyle.DefaultButtonOk);
		}
	}

	// called on help button click
	private void OnHelpButtonClick()
	{
		ActivityManager.Show(this.allianceCurrencyHelpPanelScript, PanelType.Sheet);
	}

	private void UpdateValues()
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
			return;
		
		CurrencySet currencySet = player.CurrencySet;
		Currency allianceCurrency = currencySet.Get(CurrencyType.Alliance);
		// A missing currency entry or a quantity below 1 both show "0" instead of being formatted.
		if (allianceCurrency == null || allianceCurrency.Quantity < 1)
			this.allianceCurrency.text = "0";
		else
			this.allianceCurrency.text = CostUtils.LargeValueFormat (player.CurrencySet.Get (CurrencyType.Alliance).Quantity);
	}

	public void OnEnable()
	{
		this.UpdateValues ();
		this.helpButton.onClick.AddListener(this.OnHelpButtonClick);
		// Registered on each enable and removed in OnDisable, so the handler is attached at most
		// once while the panel is shown.
		PlayerEvents.HandlePlayerEvents((events) => {
			events.AllianceEvent += this.OnAllianceEvent;
		});
	}

	private void OnAllianceEvent(object sender, EventArgs e)
	{
		// Any event that is not AllianceEventArgs makes args null, and reading EventType then
		// throws.
		AllianceEventArgs args = e as AllianceEventArgs;
		AllianceEventType type = args.EventType;

		switch (type)
		{
		case AllianceEventType.HelpAll: //this code is designed for resetting the UI after help someone.
			this.UpdateValues ();
			break;
		}
	}

	public void OnDisable()
	{
		this.helpButton.onClick.RemoveListener(this.OnHelpButtonClick);
		PlayerEvents.HandlePlayerEvents((events) => {
			events.AllianceEvent -= this.OnAllianceEvent;
		});
	}

	// back button
	public void OnBackClick()
	{
		ActivityManager.Back ();
	}

	// close button
	public void OnCloseClick()
	{
		ActivityManager.Close ();
	}

	// block on input so players cannot use this shop while other buyer panels are open
	public override bool BlockInput()
	{
		return true;
	}
}
