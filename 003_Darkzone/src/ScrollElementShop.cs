/*
 * Fills one shop row from an item: its translated name, a description chosen by its shop category,
 * its icon, the first cost of cost set 0 as the price, and a "Have:" line with the player's
 * current inventory count in bold colour.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Scene;
using MeltaTro.Data; 

using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Platform;

public class ScrollElementShop : MonoBehaviour 
{
	public Text itemName;
	public Text itemDescription;
	public Text itemPrice;
	public Text itemNumHave;
	public Image itemImage;
	public Button buyButton;

    // Translation key for getting the corresponding translated text.
    [Translate("Have: {0}")]
    public const string shopHaveItemNumber = "shop_have_item_number";

    public virtual void Init(global::MeltaTro.Data.Item item)
	{
		// A null item leaves the row as it was.
		if (item == null)
		{
			return;
		}

		itemName.text = LanguageContext.GetServerLanguageEntry(item.Name);

		string itemDescriptionText = GameScene.GetItemCategoryDescription(EnumUtils.GetShopCategoryType(item.Category.Subtype));
		itemDescription.text = itemDescriptionText;

		System.Collections.Generic.List<global::MeltaTro.Data.Cost> costs = item.GetCosts(0);

		// The item needs at least one cost, since indexing an empty list throws.
		itemPrice.text = TextUtils.DisplayShortenedValue(costs[0].Quantity);

		Player player = Player.GetCurrentPlayer();
		int inventoryQuantity = player.Inventory.Quantity(item.Subtype);
		if (inventoryQuantity > 0)
		{
			itemNumHave.enabled = true;
			itemNumHave.text = string.Format(LanguageContext.GetScriptLanguageEntry(shopHaveItemNumber), "<b><color=#9AD5FE>" + inventoryQuantity + "</color></b>");
		}
		else
		{
            // With nothing owned the line still reads 0, and itemNumHave.enabled is left as it
            // was.
            itemNumHave.text = string.Format(LanguageContext.GetScriptLanguageEntry(shopHaveItemNumber), "<b><color=#9AD5FE>" + 0 + "</color></b>");
        }

		itemImage.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
	}
}
