/*
 * Base panel that lists a structure's levels as scrolling rows, one row per level from index 1,
 * with columns driven by stats. PopulateInfoPanel stores the structure, clears the panel and sets
 * the header. FindStats then labels the columns and instantiates a row for each accepted level,
 * calling PopulateScrollElement on each; subclasses override these steps to show other data. The
 * stored structure is shared state: rows compare its level with their index to show the
 * current-level marker, and SnapScrollRect uses it to scroll toward that row when the panel is
 * enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelStructure : ExtendedInfoPanel
{
    /// <summary>
    /// Can be null when the panel is filled from a mold with no placed structure; readers below
    /// check it before use.
    /// </summary>
    [HideInInspector]
    public Structure structure;

    public virtual void PopulateInfoPanel(Structure structure, StructureMold structureMold)
    {
        this.structure = structure;
        PrePopulate();

        // Labels for the large font beside the icon.
        LabelHeader(structureMold.name);

        // Structures that are structure and not resource should all have levels.
        if (structureMold.levels == null) return;
        FindStats(structureMold);
    }

    /// <summary>
    /// Runs every time the panel is enabled, so the scroll position is recalculated on each show.
    /// </summary>
    public virtual void OnEnable()
    {
        StartCoroutine(SnapScrollRect());
    }

    public virtual IEnumerator SnapScrollRect()
    {
        // The position is set only after this yield, not during the OnEnable call that started the
        // coroutine.
        yield return UnityUtils.WaitEndOfFrame;

        int currentLevel = 0;
        if(structure != null) {
            currentLevel = structure.GetLevel();
        }

        // Level 0 or 1, or no structure, leaves the list at the top; IsOutpost below is reached
        // only when currentLevel > 1, which implies structure is set.
        if(scrollRect != null && currentLevel > 1) {
            
            float totalLevel = 22.0f;

            if(structure.IsOutpost()) {
                totalLevel = 5.0f;
            }


            // Maps level 1 to the top and the last level to the bottom. For example, level 12 of
            // 22 gives 11/21 ≈ 0.524, so y ≈ 0.476, and an outpost at level 3 of 5 gives y = 0.5.
            // The x value is left at 0.
            float normalizedPosition = (currentLevel - 1f) / (totalLevel - 1f);
            scrollRect.normalizedPosition = new Vector2 {
                y = 1.0f - normalizedPosition
            }; 
        } else if (scrollRect != null) {
            scrollRect.normalizedPosition = Vector2.one;
        }
    }

    protected virtual void FindStats(StructureMold structureMold)
    {
        LabelColumns(structureMold);

        bool alternateColor = false;
        // Populate the scroll rect with structure data.
        for (int i = 1; i < structureMold.levels.Length; i++) // 0 is 'The Structure' rather than at the specified level.
        {
            StructureLevelMold levelMold = structureMold.levels[i];
            // A rejected level gets no row and does not flip the alternating colour.
            if (!ValidateLevel(levelMold)) continue;

            // Setup the new scroll element for this level and add it to the list
            // so we can keep track of what elements exist.
            GameObject newElementGameObject = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
            ScrollElement newScrollElement = newElementGameObject.GetComponent<ScrollElement>();
            scrollElements.Add(newElementGameObject);
            SetBackgroundColor(newElementGameObject, alternateColor);
            alternateColor = !alternateColor;

            // The level's array index is passed as its displayed level number.
            PopulateScrollElement(i, newScrollElement, levelMold);
        }
    }

    protected virtual void LabelColumns(StructureMold structureMold)
    {
        IdentifyStatNames(structureMold);

        // Set the resulting values to a labels.
        if (statMolds.Count != this.dataFieldLabels.Length)
        {
            // The mismatch is only logged; FindStats still builds every row afterwards.
            LogUtils.Log("Number of stats doesn't equal number of fields.");
            return;
        }
    }

    protected virtual bool ValidateLevel(StructureLevelMold levelMold)
    {
        return (levelMold.stats != null) && (levelMold.stats.Length > 0);
    }

    protected virtual void PopulateScrollElement(int index, ScrollElement newScrollElement, StructureLevelMold levelMold)
    {
        PopulateScrollElement(index, newScrollElement, levelMold.stats);
    }

    protected override void PopulateScrollStats(int index, ScrollElement newScrollElement, StatMold[] stats)
    {
        for (int i = 0; i < statMolds.Count; i++)
        {
            // Stops once the prefab runs out of text fields, so any extra collected stats are not
            // displayed.
            if (i >= newScrollElement.dataFields.Length)
            {
                LogUtils.LogWarning("Index [" + i + "] exceeds ScrollElement data fields [" + newScrollElement.dataFields.Length + "].");
                return;
            }

            Text field = newScrollElement.dataFields[i];

            string questionableName = statMolds[i].subtype;
            // Each column's stat is looked up by the subtype collected in IdentifyStatNames, so
            // column order follows statMolds rather than the level's own stat order.
            StatMold statMold = stats.Get(questionableName);

            field.text = GetTextFromStat(statMold);

            if (newScrollElement.atLevelImage != null && structure != null && structure.GetLevel() == index)
            {
                newScrollElement.atLevelImage.gameObject.SetActive(true);
            }
        }
    }

    protected virtual void IdentifyStatNames(StructureMold structureMold)
    {
        PrepareStatMoldList(this.dataFieldLabels.Length); // The labels supplied by the gui should match up with the number of stats a structure has.

        StructureLevelMold[] levels = structureMold.levels;
        // Walks every level from index 1 so that ColumnLabelAssignment sees each level's stats;
        // levels with null stats are logged and skipped.
        for (int i = 1; i < levels.Length; i++)
        {
            StructureLevelMold levelMold = levels[i];
            StatMold[] stats = levelMold.stats;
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
}
