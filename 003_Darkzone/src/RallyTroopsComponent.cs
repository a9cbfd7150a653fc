/*
 * Fills one troop row with the unit name, localized through the server language table, and its
 * quantity in large-value format.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class RallyTroopsComponent : MonoBehaviour
{
    public Text unitNameText;
    public Text deployedValue;
    public Image background;

    public void Init(Unit unit)
    {
        unitNameText.text = LanguageContext.GetServerLanguageEntry(unit.Name);
        deployedValue.text = CostUtils.LargeValueFormat(unit.Quantity);
    }
}
