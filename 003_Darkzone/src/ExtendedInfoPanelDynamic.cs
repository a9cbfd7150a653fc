/*
 * Adds columns built at runtime. Each distinct stat subtype gets a subheader instantiated under
 * statSubHeaderPanel, and each row gets one text per column under its dynamic stat panel.
 * Subheaders and cells are tracked in their own lists, which PrePopulate resets and OnDisable
 * clears along with the rows. Subclasses fill statMolds through UniqueStatIdentification and call
 * ColumnLabelCreation before building any rows.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelDynamic : ExtendedInfoPanel
{
    #region Fields/Properties
    //Dynamic stat columns
    public GameObject statSubHeaderPanel;
    //has to be re-instantiated for each new element
    public GameObject statSubHeaderPrefab;
    public GameObject statDataPrefab;

    protected List<GameObject> statSubheaders;
    protected List<GameObject> statElements;
    #endregion

    protected override void PrePopulate()
    {
        base.PrePopulate();

        statSubheaders = InitGameObjectList(statSubheaders);
        statElements = InitGameObjectList(statElements);
    }

    /// <remarks> Identifies any unique stats we haven't seen before. </remarks>
    protected void UniqueStatIdentification(StatMold[] stats)
    {
        // Keeps the first stat for each subtype and preserves first-seen order, which becomes the
        // column order.
        for (int i = 0; i < stats.Length; i++)
        {
            StatMold stat = stats[i];

            string statSubtype = stat.subtype;

            //Ignore duplicates.
            StatMold existingStat = statMolds.Find(targetStat => targetStat.subtype.Equals(statSubtype));
            if (existingStat != null)
            {
                continue;
            }

            statMolds.Add(stat);
        }
    }

    protected void ColumnLabelCreation()
    {
        int statSize = statMolds.Count;
        // The array is replaced when its size differs, dropping the labels assigned in the
        // inspector. Afterwards dataFieldLabels[i] holds the subheader text for statMolds[i].
        if (dataFieldLabels.Length != statSize)
        {
            dataFieldLabels = new Text[statSize];
        }

        for (int i = 0; i < statSize; i++)
        {
            var stat = statMolds[i];

            GameObject newStatSubHeader = UnityUtils.InstantiateFromPrefab(statSubHeaderPrefab, statSubHeaderPanel.transform);

            Text newStatSubHeaderText = newStatSubHeader.GetComponentInChildren<Text>();

            newStatSubHeaderText.text = LanguageContext.GetServerLanguageEntry(stat.name);

            dataFieldLabels[i] = newStatSubHeaderText;

            statSubheaders.Add(newStatSubHeader);
        }
    }

    protected override void PopulateScrollStats(int index, ScrollElement newScrollElement, StatMold[] stats)
    {
        int templateStatsSize = statMolds.Count;

        // Replaces the row's data fields so that their count always equals the column count.
        Text[] newStats = new Text[templateStatsSize];
        newScrollElement.dataFields = newStats;

        // The row prefab must carry a ScrollElementDynamic, or this cast throws.
        ScrollElementDynamic scrollElement = (ScrollElementDynamic) newScrollElement;

        for (int i = 0; i < templateStatsSize; i++)
        {
            StatMold templateStat = statMolds[i];
            //Find stat.
            StatMold statMold = Array.Find(stats, targetStat => targetStat.subtype.Equals(templateStat.subtype));

            GameObject newStat = UnityUtils.InstantiateFromPrefab(statDataPrefab, scrollElement.dynamicStatPanel.transform);

            Text newTMPStats = newStat.GetComponent<Text>();
            newTMPStats.text = GetTextFromStat(statMold);

            newStats[i] = newTMPStats;

            statElements.Add(newStat);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        UnityUtils.ClearGameObjectList(statSubheaders);
        UnityUtils.ClearGameObjectList(statElements);
    }
}
