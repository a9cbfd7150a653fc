/*
 * Shows one unit row: the name as given and the count formatted by CostUtils.LargeValueFormat.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class ScoutingReportUnitComponent : MonoBehaviour
{
    public Text unitName;
    public Text unitValue;
    public Image background;

    public void Init( string unitNameString, long unitValueLong ){
        unitName.text = unitNameString;
        unitValue.text = CostUtils.LargeValueFormat( unitValueLong );
    }
}
