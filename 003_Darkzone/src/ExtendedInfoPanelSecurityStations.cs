/*
 * Shows a reinforcement capacity column and a city combat modifier column for each structure
 * level. PopulateInfoPanel sets the header and both column headings itself and then hands off to
 * PopulateColumnData. PopulateScrollElement fills each row from the level's unit_capacity and from
 * a named stat.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelSecurityStations : ExtendedInfoPanelCustom
{
    protected List<string> columnNames;

    public override void PopulateInfoPanel(Structure structure, StructureMold structureMold)
    {
        this.structure = structure;
        PrePopulate();
        LabelHeader(structureMold.name);
        // With no levels there is nothing to list, so only the header is shown.
        if (structureMold.levels == null) return;

        // The first heading comes from the gui language set and the second from the server set,
        // keyed by the same stat name the rows search for.
        string largeFont = LanguageContext.GetGuiLanguageEntry("~gui_reinforcement_capacity");
        string smallFont = LanguageContext.GetServerLanguageEntry("~stat_city_combat_modifier");

        columnNames = new List<string>(2);
        columnNames.Add(largeFont);
        columnNames.Add(smallFont);

        LabelTwoColumns(columnNames);

        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        newScrollElement.levelField.text = index.ToString();

        Text field = newScrollElement.dataFields[0];
        int unitCapacity = levelMold.unit_capacity;
        string value = CostUtils.LargeValueFormat(unitCapacity) + LanguageContext.GetScriptLanguageEntry(ExtendedInfoPanelFactory.unitsLabel);
        field.text = value;

        field = newScrollElement.dataFields[1];

        // The current-level marker is set before the validation check, so it still appears on rows
        // shown as "-".
        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }

        if (!ValidateLevel(levelMold))
        {
            field.text = "-";
            return;
        }

        // If several stats share the name, the last one wins; if none matches, the field keeps its
        // prefab text.
        StatMold[] stats = levelMold.stats;
        for (int i = 0; i < stats.Length; i++)
        {
            if (stats[i].name.Equals("~stat_city_combat_modifier"))
            {
                field.text = GetTextFromStat(stats[i]);
            }
        }
    }
}
