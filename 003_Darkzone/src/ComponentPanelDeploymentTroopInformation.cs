/*
 * Fills one troop row with a unit's localized name and its quantity in shortened form; the
 * background image is not set here.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using TimeUtils = BelsaNex.ClientUnity.Data.Utils.TimeUtils;

public class ComponentPanelDeploymentTroopInformation : MonoBehaviour
{
    public Text unitName;
    public Text unitQuantity;
    public Image background;

    public void Init(Unit unit)
    {
        unitName.text = LanguageContext.GetServerLanguageEntry(unit.Name);
        unitQuantity.text = TextUtils.DisplayShortenedValue(unit.Quantity);
    }
}
