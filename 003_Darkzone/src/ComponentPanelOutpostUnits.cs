using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of an outpost's troop list: the unit's name and how many of it are stationed.
/// </summary>
public class ComponentPanelOutpostUnits : MonoBehaviour
{
    public GameObject background;
    public Text unitName;
    public Text unitQuantity;

    public void SetUnitData(string name, long quantity)
    {
        unitName.text = LanguageContext.GetServerLanguageEntry(name);
        unitQuantity.text = CostUtils.LargeValueFormat(quantity);
    }
}
