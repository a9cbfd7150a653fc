/*
 * Base for structure info windows: a header, column labels, and a scroll list of level rows made
 * from a prefab. Subclasses call PrePopulate before building rows, collect the column stats into
 * statMolds, and fill each row through PopulateScrollElement and PopulateScrollStats.
 * PopulateScrollStats looks up each column's subtype in the level's stats. Rows are tracked in
 * scrollElements and cleared on disable; the back button returns through the activity manager, and
 * the window blocks input.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanel : WindowPanel
{
    #region Fields/Properties
    public Text headerPanelLabel;
    //May be null depending on structure.
    public Text[] dataFieldLabels;
    public Transform scrollView;
    public GameObject scrollingElement;
    public ScrollRect scrollRect;

    /// <summary>
    /// Column templates in display order: index i matches dataFieldLabels[i] and each row's
    /// dataFields[i].
    /// </summary>
    protected List<StatMold> statMolds;
    protected List<GameObject> scrollElements;
    #endregion

    protected virtual void PrePopulate()
    {
        scrollElements = InitGameObjectList(scrollElements);
    }

    /// <summary>
    /// Returns a new list for null and otherwise clears and returns the given list, so callers must
    /// assign the result.
    /// </summary>
    protected List<GameObject> InitGameObjectList(List<GameObject> list)
    {
        if (list == null)
        {
            return new List<GameObject>();
        }

        UnityUtils.ClearGameObjectList(list);

        return list;
    }

    protected virtual void LabelHeader(string nameTag)
    {
        string name = LanguageContext.GetServerLanguageEntry(nameTag);

        headerPanelLabel.text = LanguageContext.GetScriptLanguageEntry("extended_info_text") + name;
    }

    protected virtual void SetBackgroundColor(GameObject gameObject, bool alternateColor)
    {
        // True selects evenColor and false selects oddColor; the row builders start with false, so
        // the first row gets oddColor.
        gameObject.GetComponent<Image>().color = alternateColor ? TextUtils.evenColor : TextUtils.oddColor;
    }

    /// <summary>
    /// The checks run in order. A non-zero value wins and is cast to int, so 12.7 shows as 12.
    /// Otherwise a positive modifier shows as a signed percentage, and a zero or negative modifier
    /// goes through DisplayNegativePercentage.
    /// </summary>
    protected virtual string GetTextFromStat(StatMold statMold)
    {
        if (statMold == null)
        {
            return "-";
        }

        if (statMold.value != 0)
        {
            return CostUtils.LargeValueFormat((int)statMold.value);
        }

        if (statMold.modifier > 0)
        {
            return CostUtils.DisplayModifierAsSignedPercentage(statMold.modifier);
        }

        return CostUtils.DisplayNegativePercentage(statMold.modifier);
    }

    /// <summary>
    /// Formats only when inverse is true; when inverse is false, the result is a dash, the same as
    /// for a null stat.
    /// </summary>
    protected virtual string GetTextFromStat(StatMold statMold, bool inverse)
    {
        if (statMold == null)
        {
            return "-";
        }

        if (inverse)
        {
            return CostUtils.DisplayModifierAsPositivePercentageWithStrip(statMold.modifier);
        }

        return "-";
    }

    protected virtual void PopulateScrollElement(int index, ScrollElement newScrollElement, StatMold[] stats)
    {
        //The element is the player-facing level (structure level - 1).
        newScrollElement.levelField.text = index.ToString();

        PopulateScrollStats(index, newScrollElement, stats);
    }

    protected virtual void PopulateScrollStats(int index, ScrollElement newScrollElement, StatMold[] stats)
    {
        for (int i = 0; i < statMolds.Count; i++)
        {
            // A row with fewer data fields than columns logs a warning and stops at the first
            // missing field.
            if (i >= newScrollElement.dataFields.Length)
            {
                LogUtils.LogWarning("Index [" + i + "] exceeds ScrollElement data fields [" + newScrollElement.dataFields.Length + "].");

                return;
            }

            Text dataField = newScrollElement.dataFields[i];

            //Find stat.
            string statSubtype = statMolds[i].subtype;
            // Returns a null stat when the level lacks this subtype, which GetTextFromStat turns
            // into a dash.
            StatMold statMold = stats.Get(statSubtype);

            dataField.text = GetTextFromStat(statMold);
        }
    }

    public void OnExtendedInfoButtonBackClick()
    {
        ActivityManager.Back();
    }

    public virtual void OnDisable()
    {
        UnityUtils.ClearGameObjectList(scrollElements);
    }

    protected void PrepareStatMoldList()
    {
        PrepareStatMoldList(2);
    }

    /// <summary>
    /// An existing list is kept and cleared, so the capacity applies only when the list is first
    /// created.
    /// </summary>
    protected void PrepareStatMoldList(int capacity)
    {
        if (statMolds == null)
        {
            statMolds = new List<StatMold>(capacity);
        }
        else
        {
            statMolds.Clear();
        }
    }

    protected virtual void ColumnLabelAssignment(StatMold[] stats)
    {
        for (int i = 0; i < stats.Length; i++)
        {
            StatMold stat = stats[i];

            string statSubtype = stat.subtype;

            //Ignore duplicates.
            bool isDuplicate = statMolds.Find(targetStat => targetStat.subtype.Equals(statSubtype)) != null;
            if (isDuplicate)
            {
                continue;
            }

            // Passing the count before Add makes the label index equal the stat's position in
            // statMolds.
            UpdateColumnLabel(statMolds.Count, stat);

            statMolds.Add(stat);
        }
    }

    protected virtual void UpdateColumnLabel(int index, StatMold statMold)
    {
        // A stat beyond the label count is still added by ColumnLabelAssignment; only its label is
        // skipped.
        if (index >= dataFieldLabels.Length)
        {
            LogUtils.LogWarning("Too many stats to display: " + statMold.subtype);

            return;
        }

        dataFieldLabels[index].text = LanguageContext.GetServerLanguageEntry(statMold.name);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
