/*
 * Lists wall defense capacity and wall defense bonus for each structure level. Instead of
 * overriding PopulateInfoPanel, it overrides FindStats, the step that
 * ExtendedInfoPanelStructure.PopulateInfoPanel calls after its header and null-levels check. From
 * there it labels two columns and hands off to PopulateColumnData. Each row shows
 * static_unit_capacity with the units label, and the basic defense attack modifier stat.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelWalls : ExtendedInfoPanelCustom
{
    protected List<string> columnNames;

    protected override void FindStats(StructureMold structureMold)
    {
        string largeFont = LanguageContext.GetGuiLanguageEntry("~gui_defense_capacity");
        string smallFont = LanguageContext.GetGuiLanguageEntry("~gui_wall_defense_bonus");

        columnNames = new List<string>(2);
        columnNames.Add(largeFont);
        columnNames.Add(smallFont);

        LabelTwoColumns(columnNames);

        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        newScrollElement.levelField.text = index.ToString();

        Text dataField = newScrollElement.dataFields[0];
        // Walls read static_unit_capacity, not the unit_capacity used by the shelter and security
        // station panels.
        int unitCapacity = levelMold.static_unit_capacity;
        string value = CostUtils.LargeValueFormat(unitCapacity) + LanguageContext.GetScriptLanguageEntry(ExtendedInfoPanelFactory.unitsLabel);
        dataField.text = value;

        dataField = newScrollElement.dataFields[1];
        
        // A level failing ValidateLevel shows "-" in the bonus column and skips the stat search.
        if (!ValidateLevel(levelMold))
        {
            dataField.text = "-";
            return;
        }

        StatMold[] stats = levelMold.stats;
        for (int i = 0; i < stats.Length; i++)
        {
            if (stats[i].name.Equals("~stat_basic_defense_attack_modifier"))
            {
                dataField.text = GetTextFromStat(stats[i]);
            }
        }

        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }
}
