using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown on the build outpost panel while the player holds no Mobile Outpost Vehicle: what one
/// costs in shards and in alliance currency.
/// </summary>
public class OutpostMovUnavailablePanel : MonoBehaviour
{
    public Text premiumCostText;
    public Text allianceCostText;

    public void Refresh()
    {
        premiumCostText.text = TextUtils.DisplayShortenedValue(BuildOutpostPanel.GetCost(MeltaTro.Data.Currency.PremiumCurrency));
        allianceCostText.text = TextUtils.DisplayShortenedValue(BuildOutpostPanel.GetCost(CurrencyType.Alliance));
    }
}
