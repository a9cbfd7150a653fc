/*
 * Shows an item's owned count with a use button, or its first cost with a buy button when none are
 * owned. Assigning Item triggers UpdateState, which reads the current player's inventory and picks
 * the mode.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class HeroChangeItem : MonoBehaviour
{
    public Text currentChangeItems;
    public Button useItemChangeButton;
    public Button buyItemChangeButton;

    public Image premiumCurrencyChangeImage;
    public Text premiumCurrencyChangeText;

    private Item item;

    public Item Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
            // Every assignment refreshes the display, even when the same item is assigned again.
            UpdateState();
        }
    }

    public void UpdateState()
    {
        Player player = Player.GetCurrentPlayer();
        // With no current player the count is 0, so buy mode is chosen.
        int itemCount = (player == null) ? 0 : player.Inventory.Quantity(item.Subtype);
        if (itemCount > 0)
        {
            SetHaveNumber(itemCount);
        }
        else
        {
            SetHaveCost(item.GetCosts());
        }
    }

    public void SetHaveNumber(int count)
    {
        SetBuyMode(false);

        currentChangeItems.text = LanguageContext.GetScriptLanguageEntry("have_text") + "<color=#9AD5FEFF>" + count + "</color>";
    }

    public void SetHaveCost(List<Cost> costs)
    {
        SetBuyMode(true);

        // Only the first cost is displayed, and an empty list throws here.
        Cost cost = costs[0];

        // Set Cost Number
        premiumCurrencyChangeText.text = cost.Quantity.ToString();

        // Get the correct currency type icon
        string spriteName = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);
        Sprite currencySprite = ResourceManager.GetCurrencySpriteResource(spriteName);
        // When the lookup fails, the previous icon stays.
        if (currencySprite != null)
        {
            // Looks like it was found so set it
            premiumCurrencyChangeImage.sprite = currencySprite;
        }
    }

    /// <summary>
    /// Buy mode shows the buy button, price and currency icon, and hides the use button and owned
    /// count. Use mode is the reverse.
    /// </summary>
    public void SetBuyMode(bool buy)
    {       
        useItemChangeButton.gameObject.SetActive(!buy);
        buyItemChangeButton.gameObject.SetActive(buy);

        currentChangeItems.gameObject.SetActive(!buy);       
        premiumCurrencyChangeText.gameObject.SetActive(buy);
        premiumCurrencyChangeImage.gameObject.SetActive(buy);
    }
}
