/*
 * Shows one item as a row that either offers the owned copies for use or offers more for purchase.
 * Setting Item fills in the item's sprite and localized name, then UpdateState reads the current
 * player's inventory count and picks a mode: SetSpeedUpNumber when copies are owned,
 * SetSpeedUpCost when none are. Both of those first call SetBuyMode, which swaps which buttons,
 * labels and background are visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;

public class ScrollElementVipPurchase : MonoBehaviour {

    //UI Elements
    public Text itemName;
    public Image speedUpItemImage;

    public Text haveItemText;

    public Text currencyText;
    public Image currencyImage;

    public Button useButton;
    public Button getButton;
    public Image background;

    Item item;

    public Item Item {
        get {
            return item;
        }
        set {
            
            item = value;
            speedUpItemImage.sprite = SpriteUtils.GetSprite(item.Subtype.GetItemTypeFromSubtype());

            itemName.text = LanguageContext.GetServerLanguageEntry(item.Name);
            
            UpdateState();
        }
    }

    public void UpdateState() {

        Player player = Player.GetCurrentPlayer();
        // With no current player the count is zero, so the row falls into buy mode.
        int count = player != null ? player.Inventory.Quantity(item.Subtype) : 0;

        //If do not have the item, change the button to buy mode.
        if (count > 0)
            SetSpeedUpNumber(count);
        else
            SetSpeedUpCost(item.GetCosts());

    }

    public void SetSpeedUpNumber(int count) {
        SetBuyMode(false);
        haveItemText.text = "Have: " + count;
    }

    public void SetSpeedUpCost(List<Cost> costs) {
        SetBuyMode(true);

        // Only the first cost is shown, so the list must hold at least one entry.
        Cost cost = costs[0];
        currencyText.text = cost.Quantity.ToString();

        string currencyResource = cost.TargetSubtype.GetCurrencySpriteName();
        Sprite sprite = ResourceManager.GetCurrencySpriteResource(currencyResource);
        // If no sprite is found, the currency image keeps whatever sprite it had before.
        if (sprite != null)
            currencyImage.sprite = sprite;
    }

    public void SetBuyMode(bool buy) {

        useButton.gameObject.SetActive(!buy);
        getButton.gameObject.SetActive(buy);
        haveItemText.gameObject.SetActive(!buy);
        currencyText.gameObject.SetActive(buy);
        currencyImage.gameObject.SetActive(buy);
        background.enabled = buy;
    }
}
