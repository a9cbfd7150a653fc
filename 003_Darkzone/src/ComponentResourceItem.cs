/*
 * Shows an item either as owned, with a count and the use button, or as purchasable, with its
 * first cost and the get button. Setting Item localizes the name and calls UpdateState, which
 * picks the mode from the inventory quantity. SetBuyMode toggles the two groups as exact
 * opposites.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;

public class ComponentResourceItem : MonoBehaviour
{
    // ui components
    public Text itemName;
    public Text itemDescription;
    public Image itemImage;
    public Text haveItemText;
    public Text currencyText;
    public Image currencyImage;
    public Button useButton;
    public Button getButton;


    // item
    private Item item;
    /// <summary>
    /// Assigning an item is what triggers the redraw, so the name text must be wired before Item is
    /// set.
    /// </summary>
    public Item Item
    {
        get { return item; }
        set { 
            item = value; 
            itemName.text = LanguageContext.GetServerLanguageEntry(item.Name);
            UpdateState();
        }
    }

    public void UpdateState()
    {
        var player = Player.GetCurrentPlayer();
        // With no current player the count is 0, so the row falls back to showing the price.
        int count = ((player != null) ? player.Inventory.Quantity(item.Subtype) : 0);
        if (count > 0)
        {
            SetResourceNumber(count);
        }
        else
        {
            // Only the first Cost in the level-0 cost list is displayed. SetResourceCost needs at
            // least one entry.
            SetResourceCost(item.GetCosts(0));
        }
    }

    public void SetResourceNumber(int count)
    {
        SetBuyMode(false);
        // The count is wrapped in a Unity rich-text colour tag.
        haveItemText.text = "Have: <color=#9AD5FEFF>" + count + "</color>";
    }

    public void SetResourceCost(System.Collections.Generic.List<Cost> costs)
    {
        SetBuyMode(true);
        var cost = costs[0];
        currencyText.text = cost.Quantity.ToString();
        string currencySpriteName = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);
        Sprite currencySprite = ResourceManager.GetCurrencySpriteResource(currencySpriteName);
        // If no currency sprite is found, the previous sprite stays.
        if (currencySprite != null)
        {
            currencyImage.sprite = currencySprite;
        }
    }

    public void SetBuyMode(bool buy)
    {
        useButton.gameObject.SetActive(!buy);
        getButton.gameObject.SetActive(buy);
        haveItemText.gameObject.SetActive(!buy);
        currencyText.gameObject.SetActive(buy);
        currencyImage.gameObject.SetActive(buy);
    }
}
