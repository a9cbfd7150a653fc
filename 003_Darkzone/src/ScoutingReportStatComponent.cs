/*
 * Fills one stat row: the name comes from the StatMold looked up by the stat's subtype.
 * Locked-value molds are shown as percentages, and all others as whole numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;

public class ScoutingReportStatComponent : MonoBehaviour
{
    public Text statName;
    public Text statValue;

    public void Init( Stat stat ){
        MoldManager moldManager = MoldManager.Get();
        // Both checks return early and leave the row's texts unchanged.
        if( moldManager == null ){
            LogUtils.LogWarning( "Mold Manager was null" );
            return;
        }
        if( stat == null ){
            LogUtils.LogError( "Scouting stat was null" );
            return;
        }

        StatMold statMold = moldManager.GetMold<StatMold>( stat.Subtype );

        statName.text = LanguageContext.GetServerLanguageEntry( statMold.name );

        // A non-negative locked value is shown as a signed percentage, and a negative one goes
        // through DisplayNegativePercentage instead.
        if( statMold.lock_value ){
            if( stat.Value >= 0 ){
                statValue.text = CostUtils.DisplayModifierAsSignedPercentage( stat.Value );
            }
            else{
                statValue.text = CostUtils.DisplayNegativePercentage( stat.Value, 1.0 );
            }
        }
        else{
            // The cast drops any fraction, so 12.9 is shown as 12.
            statValue.text = CostUtils.LargeValueFormat( (int)stat.Value );
        }
    }
}
