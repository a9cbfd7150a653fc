using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;

public class ScrollElementInventory : MonoBehaviour 
{
	public Text itemName;
	public Text itemRarity;

	protected int quantity;
	public Text itemQuantity;

	public Image itemImage;
	public Button useButton;
	public Button infoButton;

	protected Item item;

	public Image newItemIndicator;

	/// <summary>
	/// The panel with extra visual flair that's used for our Data Chip.
	/// </summary>
	public LitePanel litePanel;

	public void Init(Item item)
	{
		this.item = item;

		itemName.text = LanguageContext.GetServerLanguageEntry(item.Name);

		SetQuantity(item.Quantity);

		itemImage.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));

		// Crafting components show a rarity line and hide the use button. Other categories keep
		// whatever state the prefab set.
		if (item.Category.Subtype == "category_craftingcomponents")
		{
			itemRarity.text = TextUtils.ColorRarityText(EnumUtils.GetItemRarityName(item.Rarity), item.Rarity);

			itemRarity.gameObject.SetActive(true);
			useButton.gameObject.SetActive(false);
		}

		SetInfoButtonListener(item);
	}

	// This is for when the player product column updates and marks a product to be New for the user (aka they have never seen
	// this product show  up in their inventory)
	public void SetNewItem()
	{
		newItemIndicator.gameObject.SetActive(true);
		itemName.fontStyle = FontStyle.Bold;
	}

	// Needed for Update Item task to correctly figure out what to do.
	public Item GetItem()
	{
		return item;
	}

	public void Refresh()
	{
		SetQuantity(item.Quantity);
	}

	public int GetQuantity()
	{
		return quantity;
	}

	public virtual void SetQuantity(int theQuantity)
	{
		quantity = theQuantity;
		// This also writes to the shared Item, so other holders of that object see the new count.
		item.Quantity = theQuantity;
		itemQuantity.text = CostUtils.LargeValueFormat(quantity);
	}

	public void SetInfoButtonListener(Item item)
	{
		// A listener is added on each call and never removed, so calling Init again on the same
		// element stacks handlers.
		infoButton.onClick.AddListener(() => InfoButtonOnClick(item));
	}

	protected virtual void InfoButtonOnClick(Item item)
	{
		UIController uiController = UIController.GetUIController();

		uiController.itemDetailsPanel.HandleContents(item);
		ActivityManager.Show(uiController.itemDetailsPanel, PanelType.PanelWindow, true);
	}

	// Used for calculating how many lootBoxes/swarmPacks we have to use at once.
	public virtual int GetNumUsed()
	{
		return 1;
	}
}
