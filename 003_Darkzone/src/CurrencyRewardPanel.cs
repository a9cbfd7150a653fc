using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/*
 * CurrencyRewardPanel displays a single currency with its icon and its value
 */

public class CurrencyRewardPanel : MonoBehaviour
{ 
    public Image currencyIcon;
    public Text currencyValue;

    /// <summary>
    /// Shows a cost without any affordability colouring. This is unlike CurrencyRequirementPanel.
    /// </summary>
    public void SetCost(Cost cost)
    {   
		// Set the icon
		string spriteName = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);
        Sprite sprite = ResourceManager.GetCurrencySpriteResource (spriteName);

		// When there is no sprite, the icon keeps its previous sprite, which can be left over from
		// an earlier reuse of the panel.
		if (sprite != null) {
			currencyIcon.sprite = sprite;
		}

		// Set the current value
        currencyValue.text = TextUtils.DisplayShortenedValue(cost.Quantity);
    }

	public void SetReward(Currency currency)
	{
		// Set the icon
		string spriteName = EnumUtils.GetCurrencySpriteName (currency.Subtype);
		Sprite sprite = ResourceManager.GetCurrencySpriteResource (spriteName);

		if (sprite != null) {
			currencyIcon.sprite = sprite;
		}

		// Set the current value
		currencyValue.text = TextUtils.DisplayShortenedValue(currency.Quantity);
	}
}
