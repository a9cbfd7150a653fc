/*
 * Builds a three-column table per level showing rally capacity, instant deploy availability and
 * rally speed. PopulateInfoPanel looks up the three localized headings and passes them to
 * LabelTwoColumns, and PopulateColumnData then builds the rows. Each row is filled by
 * PopulateScrollElement from the level's stats, matched by name, while instant deploy is decided
 * from the level index alone.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine.UI;

public class ExtendedInfoPanelSituationRoom : ExtendedInfoPanelCustom
{
    [Translate("Rally Capacity")]
    private static readonly string rallyCapacityString = "rally_capacity";
    [Translate("Instant Deploy")]
    private static readonly string instantDeployString = "instant_deploy";
    [Translate("Rally Speed")]
    private static readonly string rallySpeedString = "rally_speed";
    /// <summary>
    /// Shown in the instant deploy column for levels at or above the index threshold used in
    /// PopulateScrollElement.
    /// </summary>
    [Translate("Yes")]
    private static readonly string yesString = "yes_string";

    protected List<string> columnNames;

    public override void PopulateInfoPanel(Structure structure, StructureMold structureMold)
    {
        this.structure = structure;
        PrePopulate();
        LabelHeader(structureMold.name);
        if (structureMold.levels == null) return;

        string largeFont = LanguageContext.GetScriptLanguageEntry(rallyCapacityString);
        string instantDeploy = LanguageContext.GetScriptLanguageEntry(instantDeployString);
        string smallFont = LanguageContext.GetScriptLanguageEntry(rallySpeedString);

        columnNames = new List<string>(3);
        columnNames.Add(largeFont);
        columnNames.Add(instantDeploy);
        columnNames.Add(smallFont);

        LabelTwoColumns(columnNames);

        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        newScrollElement.levelField.text = index.ToString();

        Text field = newScrollElement.dataFields[0];
        // The stats array is read without a null check, so every level reaching this method must
        // carry one.
        StatMold[] stats = levelMold.stats;

        // No default is written first, so a level lacking a rally capacity stat keeps the prefab's
        // text in this field.
        for (int i = 0; i < stats.Length; i++)
        {
            if (stats[i].name.Equals("~stat_rally_capacity"))
            {
                field.text = GetTextFromStat(stats[i]);
            }
        }

        field = newScrollElement.dataFields[1];
        // Instant deploy depends only on the row index: levels 8 and above read yes, and lower
        // levels show "-".
        if (index >= 8)
        {
            field.text = LanguageContext.GetScriptLanguageEntry(yesString);
        }
        else
        {
            field.text = "-";
        }

        field = newScrollElement.dataFields[2];
        // Defaulted to "-" so that levels without a rally speed modifier show a dash instead of
        // the prefab text; a matching stat overwrites it.
        field.text = "-";
        for (int i = 0; i < stats.Length; i++)
        {
            if (stats[i].name.Equals("~stat_march_rally_speed_modifier"))
            {
                field.text = GetTextFromStat(stats[i]);
            }
        }

        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }
}
