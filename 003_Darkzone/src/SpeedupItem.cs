/*
 * Displays one speed-up shop item. Setting Item fills in the icon and name, then UpdateState picks
 * between two modes. Use mode shows how many the player owns, and buy mode shows the first cost's
 * amount and currency icon. SetBuyMode switches which buttons and texts are visible, greys the
 * name and turns on the background image only when buying.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpItem : MonoBehaviour
{

    Item item;
    public Item Item
    {
        get
        {
            return item;
        }
        set
        {
            // The field is assigned before UpdateState runs, since that method reads item.Subtype.
            this.item = value;
            speedUpItemIcon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
            speedUpItemName.text = LanguageContext.GetServerLanguageEntry(item.Name);
            UpdateState();
        }
    }

    public Text speedUpItemName;
    public Image speedUpItemIcon;
    public Text haveItemText;
    public Text currencyText;
    public Image currencyImage;
    public Button useButton;
    public Button getButton;
    public GameObject useSpinner;
    public GameObject buySpinner;

    public void UpdateState()
    {
        Player player = Player.GetCurrentPlayer();
        // With no current player the quantity counts as 0, which puts the row in buy mode.
        int quantity = player != null ? player.Inventory.Quantity(item.Subtype) : 0;

        if (quantity > 0)
        {
            SetSpeedUpNumber(quantity);
        }
        else
        {
            SetSpeedUpCost(item.GetCosts(0));
        }
    }

    public void SetSpeedUpNumber(int count)
    {
        SetBuyMode(false);

        string havePrefix = LanguageContext.GetScriptLanguageEntry(LanguageDefines.ItemHaveTag);
        haveItemText.text = havePrefix + " " + count;
    }

    public void SetSpeedUpCost(List<Cost> costs)
    {
        SetBuyMode(true);
        // Only the first cost is shown, so the list must hold at least one entry.
        Cost cost = costs[0];

        currencyText.text = cost.Quantity.ToString();

        string currencySprite = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);

        Sprite sprite = ResourceManager.GetCurrencySpriteResource(currencySprite);

        // A missing currency sprite leaves whatever icon the image already had.
        if (sprite != null)
        {
            currencyImage.sprite = sprite;
        }
    }

    public void SetBuyMode(bool buy)
    {
        useButton.gameObject.SetActive(!buy);
        getButton.gameObject.SetActive(buy);
        haveItemText.gameObject.SetActive(!buy);
        currencyText.gameObject.SetActive(buy);
        currencyImage.gameObject.SetActive(buy);

        speedUpItemName.color = buy ? TextUtils.inactiveColor : Color.white;
        gameObject.GetComponent<Image>().enabled = buy ? true : false;
    }
}
