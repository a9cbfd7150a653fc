/*
 * Shared helpers for panels with fixed columns: they write the given column names into the labels
 * and build one striped row per structure level.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using UnityEngine;

public class ExtendedInfoPanelCustom : ExtendedInfoPanelStructure
{
    protected void LabelTwoColumns(List<string> columnNames)
    {
        // dataFieldLabels needs at least as many entries as there are names, or the indexing
        // throws.
        for (int i = 0; i < columnNames.Count; i++)
        {
            dataFieldLabels[i].text = columnNames[i];
        }
    }

    protected void PopulateColumnData(StructureMold structureMold)
    {
        bool alternateColor = false;

        StructureLevelMold[] levels = structureMold.levels;

        //Skip first element (level 0; unused).
        for (int i = 1; i < levels.Length; i++)
        {
            StructureLevelMold levelMold = levels[i];

            GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
            ScrollElement newScrollElementScript = newScrollElement.GetComponent<ScrollElement>();

            scrollElements.Add(newScrollElement);

            SetBackgroundColor(newScrollElement, alternateColor);
            alternateColor = !alternateColor;

            PopulateScrollElement(i, newScrollElementScript, levelMold);
        }
    }
}
