/*
 * Barracks info panel with two fixed columns: training capacity and the light infantry defense
 * modifier. PopulateInfoPanel stores the structure, resets the rows, and sets the header and
 * column names. PopulateColumnData then calls the override below once for each level from index 1.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;

public class ExtendedInfoPanelBarracks : ExtendedInfoPanelCustom
{
    [BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute("Infantry Defense Bonus")]
    private static readonly string allInfantryDefenseBonus = "all_infantry_defense_bonus";

    protected List<string> columnNames;

    public override void PopulateInfoPanel(MeltaTro.Data.Structure structure, StructureMold structureMold)
    {
        this.structure = structure;

        PrePopulate();
        LabelHeader(structureMold.name);

        // With no levels, only the header is shown.
        if (structureMold.levels == null)
        {
            return;
        }

        string trainingCapacity = LanguageContext.GetGuiLanguageEntry("~gui_training_capacity");
        string infantryDefenseBonus = LanguageContext.GetScriptLanguageEntry(allInfantryDefenseBonus);

        columnNames = new List<string>(2);
        columnNames.Add(trainingCapacity);
        columnNames.Add(infantryDefenseBonus);

        LabelTwoColumns(columnNames);
        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        //The element is the player-facing level (structure level - 1).

        newScrollElement.levelField.text = index.ToString();

        Text capacityCell = newScrollElement.dataFields[0];

        // The capacity cell reads production_capacity and appends the units suffix key shared from
        // the factory panel.
        int units = levelMold.production_capacity;
        string unitsText = CostUtils.LargeValueFormat(units) + LanguageContext.GetScriptLanguageEntry(ExtendedInfoPanelFactory.unitsLabel);

        capacityCell.text = unitsText;

        Text statCell = newScrollElement.dataFields[1];

        // A level without stats shows a dash and returns before the at-level check, so such a row
        // never shows the marker.
        if (!ValidateLevel(levelMold))
        {
            statCell.text = "-";

            return;
        }

        StatMold[] statMolds = levelMold.stats;
        // Stats are matched by name. If several match, the last one wins; if none match, the cell
        // keeps its prefab text.
        for (int i = 0; i < statMolds.Length; i++)
        {
            if (statMolds[i].name.Equals("~stat_light_infantry_defense_modifier"))
            { 
                statCell.text = GetTextFromStat(statMolds[i]);
            }
        }

        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }
}
