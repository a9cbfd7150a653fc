/*
 * Factory info panel with two fixed columns: production capacity and the vehicle defense modifier.
 * They are filled per level by the override below after PopulateInfoPanel resets the rows and sets
 * the header and column names.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;

public class ExtendedInfoPanelFactory : ExtendedInfoPanelCustom
{
    [BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute("Vehicle Defense Bonus")]
    private static readonly string allVehicleDefenseBonus = "all_vehicle_defense_bonus";
    /// <summary>
    /// Public so that the barracks and medical bay panels reuse the same units suffix key.
    /// </summary>
    [BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute(" units")]
    public static readonly string unitsLabel = "extended_info_component_units";

    protected List<string> columnNames;

    public override void PopulateInfoPanel(MeltaTro.Data.Structure structure, StructureMold structureMold)
    {
        this.structure = structure;

        PrePopulate();
        LabelHeader(structureMold.name);

        // With no levels, only the header is shown and no rows are built.
        if (structureMold.levels == null)
        {
            return;
        }

        string productionCapacity = LanguageContext.GetGuiLanguageEntry("~gui_production_capacity");
        string vehicleDefenseBonus = LanguageContext.GetScriptLanguageEntry(allVehicleDefenseBonus);

        columnNames = new List<string>(2);
        columnNames.Add(productionCapacity);
        columnNames.Add(vehicleDefenseBonus);

        LabelTwoColumns(columnNames);
        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        //The element is the player-facing level (structure level - 1).

        newScrollElement.levelField.text = index.ToString();

        Text capacityCell = newScrollElement.dataFields[0];

        int units = levelMold.production_capacity;
        string unitsText = CostUtils.LargeValueFormat(units) + LanguageContext.GetScriptLanguageEntry(unitsLabel);

        capacityCell.text = unitsText;

        Text statCell = newScrollElement.dataFields[1];

        // A level without stats shows a dash and returns before the at-level marker check.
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
            if (statMolds[i].name.Equals("~stat_vehicle_defense_modifier"))
            {
                statCell.text = GetTextFromStat(statMolds[i]);
            }
        }

        // The marker shows on the row whose index equals the structure's level.
        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }
}
