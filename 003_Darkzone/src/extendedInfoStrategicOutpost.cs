/*
 * Lists attack and reinforcement capacity for each level of a strategic outpost and scrolls toward
 * the outpost's current level. PopulateInfoPanel sets the header and two gui-labelled columns,
 * PopulateColumnData then builds the rows, and PopulateScrollElement fills each row. The
 * overridden SnapScrollRect assumes five levels.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoStrategicOutpost : ExtendedInfoPanelCustom
{
    /// <summary>
    /// A format template whose {0} receives the formatted unit capacity in each row.
    /// </summary>
    [Translate("{0} units")]
    private static readonly string UnitsTag = "extended_info_strategic_outpost_units";

    protected List<string> columnNames;

    public override void PopulateInfoPanel(Structure structure, StructureMold structureMold)
    {
        this.structure = structure;
        PrePopulate();

        // Labels for the large font beside the icon.
        LabelHeader(structureMold.name);

        // Structures that are structure and not resource should all have levels.
        if (structureMold.levels == null) return;

        string largeFont = LanguageContext.GetGuiLanguageEntry("~gui_turret_attack");
        string smallFont = LanguageContext.GetGuiLanguageEntry("~gui_reinforcement_capacity");

        columnNames = new List<string>(2);
        columnNames.Add(largeFont);
        columnNames.Add(smallFont);

        LabelTwoColumns(columnNames);

        PopulateColumnData(structureMold);
    }

    protected override void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        newScrollElement.levelField.text = index.ToString();

        // Attack value
        Text dataField = newScrollElement.dataFields[0];
        int attack = levelMold.GetAttack();
        string attackValue = CostUtils.LargeValueFormat(attack);
        dataField.text = attackValue;

        // Unit Cap value
        dataField = newScrollElement.dataFields[1];
        int unitCapacity = levelMold.unit_capacity;

        // The capacity is formatted first and then inserted into the localized template, so the
        // position of the unit word follows the translation.
        dataField.text = string.Format(LanguageContext.GetScriptLanguageEntry(UnitsTag), CostUtils.LargeValueFormat(unitCapacity));

        if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
        {
            newScrollElement.atLevelImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// This works like the base scroll, but the level span is fixed at five: level 3 gives (3-1)/4
    /// = 0.5, so y = 0.5, and level 5 reaches the bottom with y = 0.
    /// </summary>
    public override IEnumerator SnapScrollRect()
    {
        yield return UnityUtils.WaitEndOfFrame;

        int currentLevel = 0;
        if(structure != null) {
            currentLevel = structure.GetLevel();
        }

        // Level 0 or 1, or no structure, keeps the list at the top.
        if(scrollRect != null && currentLevel > 1) {
            float normalizedPosition = (currentLevel - 1f) / (5.0f - 1f);
            scrollRect.normalizedPosition = new Vector2 {
                y = 1.0f - normalizedPosition
            }; 
        } else if (scrollRect != null) {
            scrollRect.normalizedPosition = Vector2.one;
        }
    }
}
