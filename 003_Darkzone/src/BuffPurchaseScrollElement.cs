/*
 * One row in the buff shop list, for a single item. Setting Item fills the icon, the localized
 * name and a description chosen from the item's subtype, then calls UpdateState. UpdateState picks
 * between two modes: if the current player owns any of the item, the row shows the owned count and
 * the use button; otherwise it shows the first cost and the buy button. Buying and using each run
 * a task, and on success call UpdateState again so the row can flip mode.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class BuffPurchaseScrollElement : MonoBehaviour
{
    public Text buffName;
    public Text buffDescription;
    public Image itemImage;

    public Text haveItemText;
    public Text currencyText;
    public Image currencyImage;
   
    public Button useButton;
    public Button getButton;

    /// <summary>
    /// Localization key looked up in SetSpeedUpNumber. The count is appended directly, so owning 3
    /// shows the translated label followed by "3".
    /// </summary>
    [Translate("Have: ", false)] const string haveLabel = "buff_item_have_label";

	private Item item;
	public Item Item
	{
		get { return item; }
		// Setting the item refreshes every displayed part at once, including the initial mode
		// through UpdateState. Init therefore assigns it before wiring the buttons, and nothing
		// else reads the item field before that.
		set
		{
			item = value;
            itemImage.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
            buffName.text = LanguageContext.GetServerLanguageEntry(item.Name);
            buffDescription.text = GetBuffDescription();
            UpdateState();
		}
	}

    public void Init(Item item)
    {
        Item = item;
        getButton.onClick.AddListener(() => OnBuyButton());
        useButton.onClick.AddListener(() => OnUseButton());
    }

    public void UpdateState()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        // With no current player the count is 0, so the row falls back to buy mode.
        int haveItems = (currentPlayer != null) ? currentPlayer.Inventory.Quantity(item.Subtype) : 0;

        if (haveItems > 0)
        {
            SetSpeedUpNumber(haveItems);
        }
        else
        {
            SetSpeedUpCost(item.GetCosts());
        }
    }

    public void SetSpeedUpNumber(int count)
    {
        SetBuyMode(false);
        string lang = LanguageContext.GetScriptLanguageEntry(haveLabel);
        haveItemText.text = lang + count;
    }

    public void SetSpeedUpCost(List<Cost> costs)
    {
        SetBuyMode(true);

        // Only the first cost is displayed, so the list must hold at least one entry.
        Cost cost = costs[0];

        currencyText.text = cost.Quantity.ToString();

        string spriteName = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);
        Sprite currencySprite = ResourceManager.GetCurrencySpriteResource(spriteName);
        // If no sprite is found, the previous currency image stays in place.
        if (currencySprite != null)
        {
            currencyImage.sprite = currencySprite;
        }
    }

    /// <summary>
    /// The two groups are mutually exclusive. Buy mode shows the get button, the price text and the
    /// currency icon; owned mode shows the use button and the have-count text.
    /// </summary>
    public void SetBuyMode(bool buy)
    {
        useButton.gameObject.SetActive(!buy);
        getButton.gameObject.SetActive(buy);

        haveItemText.gameObject.SetActive(!buy);

        currencyText.gameObject.SetActive(buy);
        currencyImage.gameObject.SetActive(buy);
    }

    void OnBuyButton()
    {
        int multiplier = 0;
        List<Cost> costs = item.GetCosts(multiplier);

        // The cost check runs locally before any task. An unaffordable purchase shows the
        // not-enough-currency notice and plays the error sound without executing BuyItemTask.
        if (!costs.CheckCostsMet(Player.GetCurrentPlayer()))
        {
            NotificationBox.Show(
                LanguageContext.GetScriptLanguageEntry("unable_to_buy_text"),
                LanguageContext.GetScriptLanguageEntry("error_not_enough_currency_text"),
                NotificationStyle.Attention,
                BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
                NotificationButtonStyle.DefaultButtonOk
            );

            SoundManager.instance.PlayErrorSFX();

            return;
        }

        BaseTask task = new BuyItemTask(item.Subtype, multiplier);
        if (!task.Execute())
        {
            LogUtils.LogWarning("Failed to buy item: " + item.Name);

            SoundManager.instance.PlayErrorSFX();
        }
        else
        {
            // UpdateState re-reads the inventory, so the row switches to owned mode once the
            // player holds the item.
            UpdateState();

            SoundManager.instance.PlayBuyPressSFX();
        }
    }

    void OnUseButton()
    {
        // Uses one unit. On success, UpdateState flips the row back to buy mode when the last unit
        // is gone. A failure is only logged, with no sound.
        BaseTask task = new UsePlayerItemTask(item.Subtype, 1);
        if (!task.Execute())
        {
            LogUtils.LogWarning("Failed to use item: " + item.Name);
        }
        else
        {
            UpdateState();
        }
    }

    string GetBuffDescription()
    {
        string tag;
        string trimmed = ItemUtils.TrimItemSubtype(item.Subtype, out tag);
        string chopped = ItemUtils.ChopValue(trimmed);
        // The subtype is trimmed and then chopped to a base key that selects the description. Any
        // key without a case gets the fixed placeholder text.
        switch (chopped)
        {
            case "boost_currency":
                // Get currency index for basic info
                MatchCollection currencyMatch = Regex.Matches(item.Subtype, "(currency[0-9]+)");
                // Group 1 holds the first match in the full subtype, for example "currency2". It
                // is joined with Currency.GenerateModifier to name the buff type whose description
                // is returned.
                GroupCollection currencyCollection = currencyMatch[0].Groups;
                return GameScene.GetBuffDescription(EnumUtils.GetBuffType(currencyCollection[1] + Currency.GenerateModifier));

            case "combat_attack_boost":
                return LanguageContext.GetScriptLanguageEntry("ui_dummy_buff_attack_description");

            case "combat_defense_boost":
                return LanguageContext.GetScriptLanguageEntry("ui_dummy_buff_defense_description");

            case "hero_xp_boost":
                return GameScene.GetBuffDescription(EnumUtils.GetBuffType("hero_xp_modifier"));

            case "march_gather_boost":
                return GameScene.GetBuffDescription(EnumUtils.GetBuffType("march_gather_modifier"));

            default:
                return "MISSING DESCRIPTION";
        }
    }
}
