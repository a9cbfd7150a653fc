/*
 * Shows whether the player has rename items. Assigning Item runs UpdateState, which overwrites the
 * item's quantity with the current player's inventory count for its subtype. A positive count
 * shows the owned number and the use button; otherwise SetHaveCost shows the first cost and the
 * buy button, and SetBuyMode switches which widgets are visible.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;

public class PlayerRenameItem : MonoBehaviour
{
    public Text currentRenameItems;

    public Button useItemRenameButton;
    public Button buyItemRenameButton;

    public Image premiumCurrencyRenameImage;
    public Text premiumCurrencyRenameText;

    Item item;

    public Item Item
    {
        get { return item; }
        set
        {
            item = value;
            UpdateState();
        }
    }

    /// <summary>
    /// Refreshes the displayed data for this item.
    /// </summary>
    public void UpdateState()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        // Without a current player the count is 0, which leads to buy mode; item must already be
        // set, since its Subtype is read.
        int amount = currentPlayer != null ? currentPlayer.Inventory.Quantity(item.Subtype) : 0;
        item.Quantity = amount;

        if (item.Quantity > 0)
        {
            SetHaveNumber(item.Quantity);
        }
        else
        {
            SetHaveCost(item.GetCosts(0));
        }
    }

    public void SetHaveNumber(int count)
    {

        SetBuyMode(false);

        string itemHaveString = LanguageContext.GetScriptLanguageEntry(LanguageDefines.ItemHaveTag);
        currentRenameItems.text = itemHaveString + " <color=#9AD5FEFF>" + count + "</color>";
    }

    public void SetHaveCost(List<MeltaTro.Data.Cost> costs)
    {
        SetBuyMode(true);

        // Only the first cost is shown, so costs must hold at least one entry.
        MeltaTro.Data.Cost targetCost = costs[0];

        premiumCurrencyRenameText.text = targetCost.Quantity.ToString();
        // The price is shown in problemColor when the current player cannot meet the cost once.
        premiumCurrencyRenameText.color = targetCost.CheckCostMet(Player.GetCurrentPlayer(), 1) ? Color.white : TextUtils.problemColor;

        string premiumCurrencySpriteName = EnumUtils.GetCurrencySpriteName(targetCost.TargetSubtype);
        Sprite premiumCurrencySprite = ResourceManager.GetCurrencySpriteResource(premiumCurrencySpriteName);

        // If no sprite is found, the previous currency image stays.
        if (premiumCurrencySprite != null)
            premiumCurrencyRenameImage.sprite = premiumCurrencySprite;
    }

    public void SetBuyMode(bool buy)
    {
        useItemRenameButton.gameObject.SetActive(!buy);
        buyItemRenameButton.gameObject.SetActive(buy);

        currentRenameItems.gameObject.SetActive(!buy);

        premiumCurrencyRenameText.gameObject.SetActive(buy);
        premiumCurrencyRenameImage.gameObject.SetActive(buy);
    }
}
