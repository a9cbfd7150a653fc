/*
 * Displays a hero XP shop item and switches between use mode and buy mode. Assigning Item sets the
 * icon and localized name and then calls UpdateState. UpdateState reads the owned quantity from
 * the current player's inventory, shows the count when it is above zero and otherwise shows the
 * first cost.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class ComponentPanelHeroXPItem : MonoBehaviour {
    public Image heroXPIcon;
    public Text heroXPItemName;
    public Text heroXPItemCount;
    public Text heroXPItemPremiumCost;
    public Image heroXPPremiumIcon;
    public Button heroXPUseButton;
    public Button heroXPBuyButton;

    private Item item;

    public Item Item
    {
        get
        {
            return item;
        }
        // Assigning this property drives all display updates, so set it only once the serialized
        // UI references are in place.
        set
        {
            item = value;

            // Set icon
            heroXPIcon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));

            // Set Name
            heroXPItemName.text = LanguageContext.GetServerLanguageEntry(item.Name);

            UpdateState();
        }
    }

    public void UpdateState()
    {
        Player player = Player.GetCurrentPlayer();
        // With no current player the count is treated as 0, so the row falls into buy mode.
        long itemCount = (player == null) ? 0 : player.Inventory.Quantity(item.Subtype);
        if (itemCount > 0)
        {
            SetResourceNumber(itemCount);
        }
        else
        {
            SetResourceCost(item.GetCosts());
        }
    }

    public void SetResourceNumber(long count)
    {
        SetBuyMode(false);

        // Set Item name to turn into H:xxx where x is amount owned
        heroXPItemCount.text = LanguageContext.GetScriptLanguageEntry("have_text") + "<color=#9AD5FEFF>" + count + "</color>";
    }

    public void SetResourceCost(List<Cost> costs)
    {
        SetBuyMode(true);

        // Only the first cost is shown, and an empty list throws here.
        Cost cost = costs[0];

        // Set Cost Number
        heroXPItemPremiumCost.text = cost.Quantity.ToString();

        // Get the correct currency type icon
        string spriteName = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);
        Sprite currencySprite = ResourceManager.GetCurrencySpriteResource(spriteName);
        // When no sprite is found, the icon keeps whatever sprite it already had.
        if (currencySprite != null)
        {
            // Looks like it was found so set it
            heroXPPremiumIcon.sprite = currencySprite;
        }
    }

    /// <summary>
    /// The two sets are mutually exclusive. Buy mode shows the buy button, price and currency icon,
    /// and use mode shows the use button and owned count.
    /// </summary>
    public void SetBuyMode(bool buy)
    {
        heroXPUseButton.gameObject.SetActive(!buy);
        heroXPBuyButton.gameObject.SetActive(buy);

        heroXPItemCount.gameObject.SetActive(!buy);
        heroXPItemPremiumCost.gameObject.SetActive(buy);
        heroXPPremiumIcon.gameObject.SetActive(buy);
    }
}
