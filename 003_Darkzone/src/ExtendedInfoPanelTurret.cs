/*
 * Lists turret attack and city combat modifier for each structure level. PopulateInfoPanel sets
 * the header and the two localized column headings, and PopulateColumnData then builds the rows.
 * PopulateScrollElement writes the attack from GetAttack and the modifier from the level's stats.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelTurret : ExtendedInfoPanelCustom
{
    protected List<string> columnNames;

    public override void PopulateInfoPanel(Structure structure, StructureMold structureMold)
    {
        PrePopulate();

        // Rows built later by PopulateColumnData read this field to place the current-level
        // marker.
        this.structure = structure;

        // Labels for the large font beside the icon.
        LabelHeader(structureMold.name);

        // Structures that are structure and not resource should all have levels.
        if (structureMold.levels == null) return;

        string largeFont = LanguageContext.GetGuiLanguageEntry("~gui_turret_attack");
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

        Text dataField = newScrollElement.dataFields[0];
        int attack = levelMold.GetAttack();
        string attackValue = CostUtils.LargeValueFormat(attack);
        dataField.text = attackValue;

        dataField = newScrollElement.dataFields[1];

        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }

        // A level failing ValidateLevel shows "-" in the modifier column and skips the stat
        // search, but its attack value is still shown.
        if (!ValidateLevel(levelMold))
        {
            dataField.text = "-";
            return;
        }

        StatMold[] stats = levelMold.stats;
        for (int i = 0; i < stats.Length; i++)
        {
            // The last matching stat wins; if none matches, the field keeps its prefab text.
            if (stats[i].name.Equals("~stat_city_combat_modifier"))
            {
                dataField.text = GetTextFromStat(stats[i]);
            }
        }
    }
}
