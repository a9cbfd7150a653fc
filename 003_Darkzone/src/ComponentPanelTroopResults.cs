/*
 * Fills one row of a battle result list. The unit name is looked up in the server language table,
 * while the deployed and lost counts are shortened and prefixed with entries from the script
 * language table.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelTroopResults : MonoBehaviour
{
    public Text unitNameText;
    public Text deployedValue;
    public Text lostValue;


    public Color winnerBackgroundA;
    public Color winnerBackgroundB;

    public Color loserBackgroundA;
    public Color loserBackgroundB;
    

    public void setUnitData( string unitName, long deployedCount, long lostCount, bool isWinner, int index)
    {
        unitNameText.text = LanguageContext.GetServerLanguageEntry(unitName);
        deployedValue.text = LanguageContext.GetScriptLanguageEntry("short_deployed_text") + TextUtils.DisplayShortenedValue(deployedCount);
        lostValue.text = LanguageContext.GetScriptLanguageEntry("short_lost_text") + TextUtils.DisplayShortenedValue(lostCount);
    }
}
