/*
 * Holds the five HUD currency panels and looks one up either by a resource string or by a
 * CurrencyType. Inputs outside the listed cases return null, so callers must check the result.
 */
using UnityEngine;
using BelsaNex.ClientUnity;
using MeltaTro.Data;

public class MainCurrencyHUDPanel : MonoBehaviour {

    public CurrencyPanel techPanel;
    public CurrencyPanel foodPanel;
    public CurrencyPanel oilPanel;
    public CurrencyPanel alloyPanel;
    public CurrencyPanel neutroniumPanel;

    public CurrencyPanel GetCurrencyPanelFromResourceName (string ResourceString)
    {
        // Matching is exact and case-sensitive, and a string can map to a panel of a different
        // name, e.g. "blackmarket" returns techPanel.
        switch (ResourceString) {
        case "oilrig":
            return oilPanel;
        case "blackmarket":
            return techPanel;
        case "hydroponicfarm":
            return foodPanel;
        case "alloyrefinery":
            return alloyPanel;
        case "engineering":
            return neutroniumPanel;
        default:
            return null;
        }
    }

    public CurrencyPanel GetCurrencyPanelFromCurrencyType (CurrencyType currencyType)
    {
        switch (currencyType) {
        case CurrencyType.Oil:
            return oilPanel;
        case CurrencyType.Tech:
            return techPanel;
        case CurrencyType.Food:
            return foodPanel;
        case CurrencyType.Alloy:
            return alloyPanel;
        case CurrencyType.Neutronium:
            return neutroniumPanel;
        default:
            return null;
        }
    }
}
