/*
 * Shows one currency cost as an icon and a shortened amount, coloured by whether the current
 * player can pay it. SetCost stores the cost's subtype, and SetValue reuses it to re-check
 * affordability for a new amount, so SetCost must run before SetValue.
 */
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Analytics;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/*
 * CurrencyRequirementPanel displays a single currency with its icon and its value
 */

public class CurrencyRequirementPanel : MonoBehaviour
{ 
    public Image currencyIcon;
    public Text currencyValue;
    private string subtype;

    public void SetCost(Cost cost)
    {
        SetCost(cost, false);
    }
    /// <summary>
    /// The one-argument overload passes false for metRequirements, so only callers that pass true
    /// can trigger the shortage analytics event below.
    /// </summary>
    public void SetCost(Cost cost, bool metRequirements)
    {   
	    subtype = cost.TargetSubtype;

		// Set the icon
		string spriteName = EnumUtils.GetCurrencySpriteName(cost.TargetSubtype);
        Sprite sprite = ResourceManager.GetCurrencySpriteResource(spriteName);

        if (sprite != null)
        {
            currencyIcon.sprite = sprite;
        }

		// Set the current value
        currencyValue.text = TextUtils.DisplayShortenedValue(cost.Quantity);
        bool canAfford = cost.CheckCostMet(Player.GetCurrentPlayer(), 1);
        currencyValue.color = canAfford ? TextUtils.mainColor : TextUtils.problemColor;

        if(!canAfford && metRequirements){
            AnalyticsEventsManager.Get().SendCurrencyShortage(cost.TargetSubtype);
        }
    }

    public void SetValue(long value)
    {
        currencyValue.text = TextUtils.DisplayShortenedValue(value);
        // Before any SetCost call, subtype is still null here.
        bool canAfford = Player.GetCurrentPlayer().CurrencySet.CanSubtract(subtype, value);
        currencyValue.color = canAfford ? TextUtils.mainColor : TextUtils.problemColor;
    }

    public string GetCurrencySubtype(){
        return subtype;
    }
}
