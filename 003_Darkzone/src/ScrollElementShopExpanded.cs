/*
 * Displays one shop item with its name, description, price, owned count and image, and wires its
 * buy and use buttons. Init must run first, because it stores the item and payment currency that
 * every later method reads, then fills the count and price through UpdateState and gives the
 * buttons fresh listeners. Buying checks affordability locally before running a BuyItemTask. Using
 * either confirms shields, opens the loot box panel for random contents, opens the multiple-use
 * panel, or runs the identified task directly. Each success replays UpdateState, and subclasses
 * change the count display, quantity and task choice through the virtual methods.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.UI;

/// <summary>
/// The multiple-item-use panel receives this instance as its IUseItemContainer in DoUse.
/// </summary>
public class ScrollElementShopExpanded : MonoBehaviour, IUseItemContainer
{
	public Text itemName;
	public Text itemDescription;
	public Text itemPrice;
	public Image currencyIcon;
	public Text itemNumHave;
	public Image itemImage;
	public Button buyButton;
	public Button useButton;
	public GameObject bundleContents;
	public GameObject contentsRow;
	public GameObject contentsListA;
	public GameObject contentsListB;

	// Set in Init call
	protected Item item;
	/// <summary>
	/// Set in Init; selects which of the item's cost lists UpdateState shows and OnBuyButton pays
	/// with.
	/// </summary>
	private CurrencyType paymentCurrency;
	public LitePanel buyLitePanel;
	public LitePanel useLitePanel;

	public LayoutElement descriptionLayout;
	public LayoutElement titleLayout;

	private const float maxDescriptionHeight = 140.0f;
	private const float maxTitleHeight = 130.0f;

	/// <summary>
	/// The constant is the key looked up through LanguageContext, and the attribute holds English
	/// text with a {0} slot for the owned count.
	/// </summary>
	[Translate("Have: {0}")]
	public const string shopHaveNoItems = "shop_have_no_items";

	[Translate("<color=#FFFFFF>Have: </color><b><color=#9AD5FE>{0}</color></b>")]
	public const string shopHaveItems = "shop_have_items";

	public void Init(Item item)
	{
		// The payment currency defaults to Currency.PremiumCurrency.
		Init (item, Currency.PremiumCurrency);
	}

	public void Init(Item item, CurrencyType paymentCurrency)
	{
		// A null item leaves the element as it was, with no listeners touched.
		if (item == null)
			return;

		this.paymentCurrency = paymentCurrency;
		this.item = item;

		ItemType type = EnumUtils.GetItemTypeFromSubtype (item.Subtype);

		itemName.text = LanguageContext.GetServerLanguageEntry (item.Name);
		itemDescription.text = GameScene.GetItemDescription(type);

		// UpdateState reads both item and paymentCurrency, so it must run after they are stored.
		UpdateState ();
		itemImage.sprite = SpriteUtils.GetSprite (type);
		InitBuyButton ();

		// IdentifyItemTask is virtual, and a null task marks the item as not usable from here.
		UseItemTask task = IdentifyItemTask (item);
		InitUseButton (task);
	}

	protected void InitUseButton(UseItemTask task)
	{
		useButton.onClick.RemoveAllListeners ();

		if (task == null)
		{
			// The button is restyled, but a listener is still added so that a click opens
			// useLitePanel.
			ButtonUtils.ChangeButtonType (ButtonType.DisabledActive, useButton);

			useButton.onClick.AddListener (OnInactiveUseButton);
		}
		else
		{
			// The closure captures this task, so a later Init replaces it only because the
			// listeners were removed above.
			useButton.onClick.AddListener (delegate {
				OnUseButton(task);
			});
		}

		// Bundle rows are built only for items that list contained items.
		if(item.contains != null && item.contains.Count > 0)
		{
			bundleContents.SetActive(true);
			FillBundleContents ();
		}
	}

	/// <summary>
	/// Listeners are cleared first, so a repeated call leaves a single buy handler.
	/// </summary>
	protected void InitBuyButton()
	{
		buyButton.onClick.RemoveAllListeners ();

		// Did the item have a valid price?
		if (item.ItemCosts != null && item.ItemCosts.Count > 0) {
			buyButton.onClick.AddListener (OnBuyButton);
		} else {
			// With no cost list, a click opens buyLitePanel instead of buying.
			ButtonUtils.ChangeButtonType (ButtonType.DisabledActive, buyButton);

			buyButton.onClick.AddListener (OnInactiveBuyButton);
		}
	}

	/// <summary>
	/// Quantity passed to UsePlayerItemTask and the loot box panel; subclasses override it.
	/// </summary>
	protected virtual int GetNumUsed()
	{
		// We only support single item use
		return 1;
	}
		
	protected virtual UseItemTask IdentifyItemTask(Item item)
	{
		return ItemUtils.IdentifyItemTaskType (item);
	}

	private void FillBundleContents()
	{
		List<Item> contains = item.contains;

		// Rows alternate between the two lists: indices 0, 2 and 4 go to contentsListA and 1 and 3
		// to contentsListB, so five items give three rows in A and two in B.
		for (int i = 0; i < contains.Count; i++) 
		{
			GameObject emptyRow = null;

			if (IsEven (i))
			{
				emptyRow = contentsListA;
			} 
			else
			{
				emptyRow = contentsListB;
			}
			GameObject row = UnityUtils.Instantiate2D (contentsRow, emptyRow, new Vector3(1, 1, 1));
			row.GetComponent<ListElementChestContents>().Init(contains [i]);
		}
	}

	private bool IsEven(int i)
	{
		return i % 2 == 0;
	}

	/// <summary>
	/// The subtype argument is ignored, so any notification refreshes the whole element.
	/// </summary>
	public void UpdateItemComponent(string itemSubtype)
	{
		UpdateState ();
	}

	public virtual void UpdateState()
	{
		Player player = Player.GetCurrentPlayer ();
		// With no current player the count is zero, which hides the use button.
		int itemCount = player != null ? player.Inventory.Quantity (item.Subtype) : 0;

		SetNumberOwned (itemCount);

		// Picks the cost list for paymentCurrency, and with no costs SetCost hides the price and
		// icon.
		if (item.ItemCosts.Count > 0) {			
			SetCost (item.GetCosts (item.GetItemCostIndex (paymentCurrency)));
		} else {			
			SetCost (null);
		}
	}

	protected virtual void SetNumberOwned(int count)
	{
		// A count of at least one picks the highlighted text and shows the use button, while zero
		// picks the plain text and hides it.
		bool haveItems = count > 0 ? true : false;
		itemNumHave.text = haveItems ? String.Format(
			LanguageContext.GetScriptLanguageEntry(shopHaveItems), count) : String.Format(
			LanguageContext.GetScriptLanguageEntry(shopHaveNoItems), count);

		useButton.gameObject.SetActive (haveItems);
	}

	public virtual void SetCost(List<Cost> costs)
	{
		// The branch is chosen by the item's own costs, not by the argument, and only the first
		// cost in the list is displayed.
		if (item.ItemCosts != null && item.ItemCosts.Count > 0) {
			Cost cost = costs [0];

			itemPrice.text = CostUtils.LargeValueFormat(cost.Quantity);

			string spriteName = EnumUtils.GetCurrencySpriteName (cost.TargetSubtype);
			Sprite currencyTexture = ResourceManager.GetCurrencySpriteResource (spriteName);

			// If no sprite is found, the previous icon stays.
			if (currencyTexture != null) {
				currencyIcon.sprite = currencyTexture;
			}
		} 
		else
		{			
			itemPrice.gameObject.SetActive(false);
			currencyIcon.gameObject.SetActive(false);
		}
	}

	protected void ToggleButtonSpinner(Button button, bool isSpinning)
	{
		Text buttonLabel = button.gameObject.GetComponentInChildren<Text> (true);
		Image image = null;

		// The label is the first Text child, inactive ones included, and the spinner is the first
		// Image child not on the button itself.
		Image[] contents = button.gameObject.GetComponentsInChildren<Image> (true);

		foreach (Image content in contents) 
		{
			// GetComponentsInChildren also returns the button's own Image, so it is skipped by
			// instance id.
			if(content.gameObject.GetInstanceID() != button.gameObject.GetInstanceID())
			{
				image = content;
				break;
			}
		}

		// If either part is missing, nothing changes, including interactable.
		if (buttonLabel != null && image != null) {
			buttonLabel.gameObject.SetActive (!isSpinning);
			image.gameObject.SetActive (isSpinning);
			button.interactable = !isSpinning;
		}
	}

	protected virtual void OnBuyButton()
	{
		Player player = Player.GetCurrentPlayer ();

		// The same cost index feeds both the affordability check and BuyItemTask, so the list paid
		// matches the list tested.
		int costIndex = item.GetItemCostIndex(paymentCurrency);
		List<Cost> costs = item.GetCosts (costIndex);

		// Make sure we can afford it before allowing an attempt (and wait time) at validating.
		Cost missingCost = costs.GetMissingCost (player);


		// Missing funds stop here with a notice naming the currency, before any task runs.
		if (missingCost != null)
		{
			NotificationBox.Show (LanguageContext.GetScriptLanguageEntry ("unable_to_buy_text"),
				// Format the text so that it displays the name of the missing currency.
				String.Format (LanguageContext.GetScriptLanguageEntry("error_not_enough_currency_named_text"), missingCost.GetTranslatedName()),
				NotificationStyle.Attention, NotificationBoxDisplayType.DEFAULT, NotificationButtonStyle.DefaultButtonOk);
			SoundManager.instance.PlayErrorSFX();
			return;
		}			

		// We currently only support single item purchases, otherwise gems may get double
		// counted. If we want to support quantity purchases, then we can multiply the cost
		// here to validate that the player can afford N number of said item.
		BaseTask buyTask = new BuyItemTask(item.Subtype, costIndex);

		// Execute's result alone decides success, and OnBuySucceeded receives null sender and
		// arguments.
		if (buyTask.Execute ()) 
		{						
			OnBuySucceeded (null, null);
		} 
		else 
		{
			LogUtils.LogWarning ("Failed to buy item: " + item.Name);
			SoundManager.instance.PlayErrorSFX();
		}
	}

	private void OnInactiveUseButton()
	{
		useLitePanel.gameObject.SetActive (true);
	}

	private void OnInactiveBuyButton()
	{
		buyLitePanel.gameObject.SetActive (true);
	}

	protected virtual void OnUseButton(UseItemTask task)
	{
		Player player = Player.GetCurrentPlayer ();

		if (player == null) {
			return;
		}

		ItemCategory category = item.Category;

		if (category == null) {
			return;
		}
	
		ShopCategoryType categoryType = EnumUtils.GetShopCategoryType (category.Subtype);

		// Shield items used while hostile deployments exist need confirmation: only an OK result
		// runs DoUse, and any other result drops the use.
		if(categoryType == ShopCategoryType.Shields && player.HasHostileDeployments())
		{
			string title = LanguageContext.GetScriptLanguageEntry (shieldNotificationTitle);
			string message = LanguageContext.GetScriptLanguageEntry (shieldNotificationMessage);

			NotificationBox box = NotificationBox.Show (title, message,
				NotificationStyle.Attention, NotificationBoxDisplayType.DEFAULT, 
				NotificationButtonStyle.DefaultButtonCancel,
				NotificationButtonStyle.DefaultButtonOk);

			// If no box is returned, the use is dropped without notice.
			if (box != null) 
			{
				box.ResultEvent += new MessageBoxClosed (delegate(AbstractNotificationBox messageBox, NotificationBoxResult result) {
					if (result == NotificationBoxResult.RESULT_OK) 
					{
						DoUse(task);
					}
				});
			}
		}
		else
		{
			DoUse (task);			
		}
	}

	private void DoUse(UseItemTask task)
	{
		// Items with random contents go through UsePlayerItemTask and the loot box panel instead
		// of the task passed in.
		if (item.containsRandom.Count > 0) {
			var usePlayerItemTask = new UsePlayerItemTask (item, GetNumUsed ());
	
			// Can we use the item?
			if (!usePlayerItemTask.Validate ())
			{
				LogUtils.LogWarning ("Failed to use item: " + item.Name);
	
				string errorTitle = LanguageContext.GetScriptLanguageEntry ("error_text");
				string errorMessage = LanguageContext.GetScriptLanguageEntry ("shop_item_use_error");
				
				NotificationBox.Show (errorTitle, errorMessage,
					NotificationStyle.Attention, NotificationBoxDisplayType.DEFAULT, NotificationButtonStyle.DefaultButtonOk);
				return;
			}
	
			var uiController = UIController.GetUIController ();
			uiController.mainHudPanel.lootBoxRewardPanel.Init (usePlayerItemTask, item, item.Name, GetNumUsed ());	
			// Here OnUseSucceeded runs only when the task raises RequestReceivedEvent, not right
			// away.
			usePlayerItemTask.RequestReceivedEvent += OnUseSucceeded;			
			ActivityManager.Show (uiController.mainHudPanel.lootBoxRewardPanel, false);
		} 
		else 
		{
			// A stack of 3 that can be used together opens the multiple-use panel, while a stack
			// of 1 falls through to task.Execute.
			if (ItemUtils.CanUseMultipleItems (item))
			{
				Player player = Player.GetCurrentPlayer ();
				int itemQuantity = player.Inventory.Quantity(item.Subtype);

				// If only one item is owned then skip straight to usage
				if(itemQuantity > 1)
				{
					var uiController = UIController.GetUIController ();
					uiController.mainHudPanel.multipleItemUsePanel.SetItem (this, item, task);
					ActivityManager.Show (uiController.mainHudPanel.multipleItemUsePanel, PanelType.SECONDARY, false);
					return;
				}
			}

			if (!task.Execute ()) 
			{
				LogUtils.LogWarning ("Failed to use item: " + item.Name);

				string errorTitle = LanguageContext.GetScriptLanguageEntry ("error_text");
				string errorMessage = LanguageContext.GetScriptLanguageEntry ("shop_item_use_error");

				NotificationBox.Show (errorTitle, errorMessage,
					NotificationStyle.Attention, NotificationBoxDisplayType.DEFAULT, NotificationButtonStyle.DefaultButtonOk);
			} 
			else 
			{
				OnUseSucceeded (null, null);
			}
		}
	}

	/// <summary>
	/// Plays the use sound, then refreshes count and price; subclasses extend it.
	/// </summary>
	protected virtual void OnUseSucceeded(object sender, EventArgs e)
	{
		SoundManager.instance.PlayItemUsePressSFX();
		UpdateState ();
	}

	protected virtual void OnBuySucceeded(object sender, EventArgs e)
	{
		SoundManager.instance.PlayBuyPressSFX();
		UpdateState ();
	}

	public Item GetItem()
	{
		return item;
	}

	/// <summary>
	/// Key for the shield confirmation title read in OnUseButton.
	/// </summary>
	[Translate("Deployment Recall")]
	public static readonly string shieldNotificationTitle = "hostile_march_shield_notification_title";

	[Translate("This action will recall hostile deployments currently in progress. Are you sure you want to activate the shield?")]
	public static readonly string shieldNotificationMessage = "hostile_march_shield_notification_message";
}
