using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;


/// <summary>
/// Shows one column, which the base-class rows fill from the second stat of each level.
/// </summary>
public class ExtendedInfoPanelScanner : ExtendedInfoPanelCustom
{
    protected override void IdentifyStatNames(StructureMold structureMold)
    {
        // The list is sized by the label count, so the prefab's labels set how many columns are
        // tracked.
        PrepareStatMoldList(this.dataFieldLabels.Length); // The labels supplied by the gui should match up with the number of stats a structure has.

        StructureLevelMold[] levels = structureMold.levels;
        for (int i = 1; i < levels.Length; i++)
        {
            StructureLevelMold levelMold = levels[i];
            // Scanner should only have 1 stat label.
            StatMold[] stats = (levelMold.stats == null || levelMold.stats.Length < 2) ? null : new StatMold[] { levelMold.stats[1] };
            if (stats == null)
            {
                LogUtils.Log("STATS ARE NULL");
            }
            else
            {
                ColumnLabelAssignment(stats);
            }
        }
    }

    protected override string GetTextFromStat(StatMold statMold)
    {
        // Adds the localized sectors word after the base stat text, with a space between them.
        return base.GetTextFromStat(statMold) + " " + LanguageContext.GetScriptLanguageEntry("sectors_text");
    }
}
