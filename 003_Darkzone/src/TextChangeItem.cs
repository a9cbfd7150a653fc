/*
 * Switches an item slot between a use view and a buy view, depending on how many of the item the
 * player holds. UpdateState counts the item in the inventory and treats a missing player as
 * holding zero. A positive count shows "Have: n" with the number coloured. Otherwise the first
 * entry of GetCosts(0) is shown with its quantity and currency sprite, in white or the problem
 * colour depending on whether the player can pay it.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class TextChangeItem : MonoBehaviour
{
    public GameObject usePanel;
    public GameObject buyPanel;
    public Button useItemButton;
    public Button buyItemButton;

    //buy
    public Image premiumCurrencyImage;
    public Text premiumCurrencyText;

    public Text currentRenameItems;

    [Translate("Have: {0}")]
    public const string haveNumItems = "have_num_items";

    public void UpdateState(Item item)
    {
        Player player = Player.GetCurrentPlayer();

        int count = player != null ? player.Inventory.Quantity(item.Subtype) : 0;

        if (count > 0)
        {
            SetHaveNumber(count);
        }
        else
        {
            SetHaveCost(item.GetCosts(0));
        }
    }

    public void SetHaveNumber(int count)
    {
        SetBuyMode(false);

        string haveNumFormat = LanguageContext.GetScriptLanguageEntry(haveNumItems);

        currentRenameItems.text = string.Format(haveNumFormat, "<color=#9AD5FEFF>" + count + "</color>");

    }

    public void SetHaveCost(List<Cost> costs)
    {
        SetBuyMode(true);

        // Only the first cost is shown, so the list must contain at least one entry.
        Cost cost = costs[0];

        premiumCurrencyText.text = cost.Quantity.ToString();
        // CheckCostMet with a quantity of 1 decides the colour, so a price the player cannot pay
        // shows in the problem colour.
        premiumCurrencyText.color = cost.CheckCostMet(Player.GetCurrentPlayer(), 1) ? Color.white : TextUtils.problemColor;

        string costSpriteName = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);

        Sprite spriteToSet = ResourceManager.GetCurrencySpriteResource(costSpriteName);

        // If no sprite is found, the image keeps its previous sprite.
        if (spriteToSet != null)
        {
            premiumCurrencyImage.sprite = spriteToSet;
        }
    }

    public void SetBuyMode(bool buy)
    {
        // The two panels are always set opposite, so exactly one of them is active.
        usePanel.SetActive(!buy);
        buyPanel.SetActive(buy);
    }
}
