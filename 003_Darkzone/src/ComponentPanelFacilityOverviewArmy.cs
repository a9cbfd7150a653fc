/*
 * Fills one army-overview row with a unit's localized name and its stationed, deployed and bunker
 * counts, each formatted as a large value.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;


public class ComponentPanelFacilityOverviewArmy : MonoBehaviour
{
    public Text unitName;
    public Text stationedValue;
    public Text deployedValue;
    public Text bunkerValue;

    public void Init(Unit unit, long stationedCount, long deployedCount, long bunkerCount, bool isDefense)
    {
        unitName.text = LanguageContext.GetServerLanguageEntry(unit.Name);
        stationedValue.text = CostUtils.LargeValueFormat(stationedCount);
        
        // A defense row with nothing deployed shows dashes for both deployed and bunker, even when
        // bunkerCount is nonzero. Every other row formats both counts, zeros included.
        if(isDefense && deployedCount == 0)
        {
            deployedValue.text = "-";
            bunkerValue.text = "-";
        }
        else
        {
            deployedValue.text = CostUtils.LargeValueFormat(deployedCount);
            bunkerValue.text = CostUtils.LargeValueFormat(bunkerCount);
        }
    }
}
