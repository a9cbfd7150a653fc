/*
 * Medical bay info panel with two fixed columns: unit capacity and the light infantry health
 * modifier. They are filled per level after PopulateInfoPanel resets the rows and sets the header
 * and column names.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;

public class ExtendedInfoPanelMedicalBay : ExtendedInfoPanelCustom
{
    [BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute("Unit Health Bonus")]
    private static readonly string allUnitHealthBonus = "all_unit_health_bonus";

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

        string medicalCapacity = LanguageContext.GetGuiLanguageEntry("~gui_medical_capacity");
        string unitHealthBonus = LanguageContext.GetScriptLanguageEntry(allUnitHealthBonus);

        columnNames = new List<string>(2);
        columnNames.Add(medicalCapacity);
        columnNames.Add(unitHealthBonus);

        LabelTwoColumns(columnNames);
        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        //The element is the player-facing level (structure level - 1).

        newScrollElement.levelField.text = index.ToString();

        Text capacityCell = newScrollElement.dataFields[0];

        // Reads unit_capacity rather than production_capacity and appends the factory panel's
        // units suffix.
        int units = levelMold.unit_capacity;
        string unitsText = CostUtils.LargeValueFormat(units) + LanguageContext.GetScriptLanguageEntry(ExtendedInfoPanelFactory.unitsLabel);

        capacityCell.text = unitsText;

        Text statCell = newScrollElement.dataFields[1];

        // This is checked before the stats check, so a level without stats still shows the marker
        // when it is the current one.
        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }

        if (!ValidateLevel(levelMold))
        {
            statCell.text = "-";

            return;
        }

        StatMold[] statMolds = levelMold.stats;
        // Stats are matched by name; the last match wins, and no match leaves the prefab text in
        // place.
        for (int i = 0; i < statMolds.Length; i++)
        {
            if (statMolds[i].name.Equals("~stat_light_infantry_health_modifier"))
            {
                statCell.text = GetTextFromStat(statMolds[i]);
            }
        }
    }
}
