/*
 * Fills one row of the unit overview list for a single unit mold and colors the row with the given
 * background. The row shows the unit's localized name and its facility troop count. It also shows
 * deployed and bunkered counts when those labels are assigned in the prefab. Every count uses the
 * large-value format.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;

public class UnitOverviewComponent : MonoBehaviour
{
    public Text unitTypeLabel;
    public Text facilityValue;
    public Text deployedValue;
    public Text bunkeredValue;
    public Image background;

    public void Init(UnitMold unitMold, Color backgroundColor)
    {
        unitTypeLabel.text = LanguageContext.GetServerLanguageEntry(unitMold.name);
        facilityValue.text = CostUtils.LargeValueFormat(UnitUtils.GetFacilityTroops(unitMold.subtype));

        if (deployedValue != null)
        {
            deployedValue.text = CostUtils.LargeValueFormat(UnitUtils.GetDeployedTroops(unitMold.subtype));
        }

        if (bunkeredValue != null)
        {
            bunkeredValue.text = CostUtils.LargeValueFormat(UnitUtils.GetBunkeredTroops(unitMold.subtype));
        }

        background.color = backgroundColor;
    }
}
