/*
 * Fills an extended info panel for one research: a header, a coloured description and an icon,
 * then one scroll row per level listing that level's stats or buff modifier. Column order comes
 * from IdentifyStatNames, which gathers each distinct stat in first-seen order, and
 * PopulateScrollStats fills data fields by that same index. On enable, a coroutine waits to the
 * end of the frame and scrolls so rows near the player's current level are in view. The list,
 * label and scroll fields come from ExtendedInfoPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class ResearchExtendedInfoPanel : ExtendedInfoPanel, BelsaNex.ClientUnity.Activity.Panel.IPanel {

    /// <summary>
    /// The player's research record; when it is null, the view stays at the top and no row is
    /// marked as the current level.
    /// </summary>
    [HideInInspector]
    public Research research;

    public Text researchDescription;
    public Image researchBackground;
    public Image researchIcon;

    public void OnEnable() {
        StartCoroutine(SnapScrollRect());
    }

    /// <summary>
    /// Waiting for the end of the frame lets a PopulateInfoPanel call made in the same frame set
    /// research first.
    /// </summary>
    IEnumerator SnapScrollRect() {
        yield return UnityUtils.WaitEndOfFrame;
        int currentLevel = 0;
        if (research != null) {
            currentLevel = research.GetLevel();
        }

        // From level 3 up, y is 1 minus (level - 1) / (numLevels - 1), with numLevels =
        // levels.Length - 1 as a float so the division is not integer. With 11 levels and level 5,
        // that is 4 / 9 ≈ 0.44, so y ≈ 0.56. Lower levels stay at the top.
        if (scrollRect != null && currentLevel > 2) {
            ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>(research.Subtype);
            float numLevels = mold.levels.Length - 1;
            float scrollValue = (currentLevel - 1) / (numLevels - 1);
            scrollRect.normalizedPosition = new Vector2() {
                y = (1f - scrollValue)
            };
        } else {
            scrollRect.normalizedPosition = Vector2.one;
        }
    }

    public virtual void PopulateInfoPanel(Research research, ResearchType researchType) {
        this.research = research;

        scrollElements = new List<GameObject>();
        string researchSubtype = EnumUtils.GetResearchSubtype(researchType);
        ResearchMold research1 = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);

        string researchName = LanguageContext.GetServerLanguageEntry(research1.name);
        headerPanelLabel.text = LanguageContext.GetScriptLanguageEntry("extended_info_text") + researchName;

        string descriptionText = "<color=#C3CEE6>[" + researchName + "]</color> " + GameScene.GetResearchDescription(researchType);
        researchDescription.text = descriptionText;

        researchIcon.sprite = SpriteUtils.GetSprite(researchType);
        
        // A mold without levels gets the header, description and icon but no rows.
        if (research1.levels == null) {
            return;
        }

        FindStats(research1, scrollingElement);
    }

    /// <summary>
    /// When the count of distinct stats differs from the label slots, the warning is logged and
    /// every label is left unchanged.
    /// </summary>
    protected virtual void SetupStatNames(ResearchMold research) {
        IdentifyStatNames(research);
        if (statMolds.Count != dataFieldLabels.Length) { 
            LogUtils.LogWarning(GetType() + " -  Number of stats " + statMolds.Count + " doesn't equal number of fields " + dataFieldLabels.Length + ".");
            return;
        }

        for (int i = 0; i < statMolds.Count; i++) {
            string statName = LanguageContext.GetServerLanguageEntry(statMolds[i].name);
            dataFieldLabels[i].text = statName;
        }
    }

    /// <summary>
    /// Index 0 is skipped, as in FindStats. A level with stats adds each stat whose subtype is not
    /// yet listed. A buff-only level adds the stat mold named by its first buff's subtype, carrying
    /// that buff's modifier. Matching on subtype keeps a stat that recurs across levels to one
    /// column.
    /// </summary>
    protected virtual void IdentifyStatNames(ResearchMold research) {
        PrepareStatMoldList();
        for (int i = 1; i < research.levels.Length; i++) {
            ResearchLevelMold mold = research.GetLevelAt(i);
            StatMold[] stats = mold.stats;
            if (stats == null) {
                if (mold.buffs != null) {
                    BuffMold buff = mold.buffs[0];
                    StatMold stat = MoldManager.Get().GetMold<StatMold>(buff.subtype);
                    stat.modifier = buff.modifier;
                    bool foundStat = statMolds.Find((StatMold targetStat) => targetStat.subtype.Equals(stat.subtype)) != null;
                    if (!foundStat) {
                        statMolds.Add(stat);
                    }
                }
            } else {
                for (int j = 0; j < stats.Length; j++) {
                    StatMold stat = stats[j];
                    bool foundStat = statMolds.Find((StatMold targetStat) => targetStat.subtype.Equals(stat.subtype)) != null;
                    if (!foundStat) {
                        statMolds.Add(stat);
                    }
                }
            }
        }
    }

    protected virtual void FindStats(ResearchMold researchMold, GameObject scrollElement) {
        SetupStatNames(researchMold);
        bool alternatingSegment = false;
        // Each level from 1 up gets a row unless it has neither stats nor buffs; the stripe flag
        // flips only when a row is made, so stripes alternate over the shown rows.
        for (int i = 1; i < researchMold.levels.Length; i++) {
            ResearchLevelMold mold = researchMold.GetLevelAt(i);
            StatMold[] stats = mold.stats;
            double modifier = 0;
            if (stats == null) {
                if (mold.buffs != null) {                    
                    modifier = mold.buffs[0].modifier;
                } else { 
                    continue;
                }
            }
            
            GameObject newScrollElementObject = UnityUtils.InstantiateFromPrefab(scrollElement, scrollView);
            ScrollElement newScrollElement = newScrollElementObject.GetComponent<ScrollElement>();
            scrollElements.Add(newScrollElementObject);
            SetBackgroundColor(newScrollElementObject, alternatingSegment);
            alternatingSegment = !alternatingSegment;
            if (stats != null) {
                PopulateScrollElement(i, newScrollElement, stats);
            } else {
                // Buff-only rows show just the first buff's modifier in the first data field, with
                // positive values in the signed-percentage format and zero or negatives in the
                // negative format, and the row is marked when it is the player's level.
                newScrollElement.levelField.text = i.ToString();
                Text dataField = newScrollElement.dataFields[0];
                if (modifier > 0) {
                    dataField.text = CostUtils.DisplayModifierAsSignedPercentage(modifier);
                } else {
                    dataField.text = CostUtils.DisplayNegativePercentage(modifier);
                }

                if (newScrollElement.atLevelImage != null && researchMold != null && research != null && research.GetLevel() == i) {
                    newScrollElement.atLevelImage.gameObject.SetActive(true);
                }   
            }
        }
    }

    /// <summary>
    /// Each column's stat is looked up on this level by name, so a level lacking that stat passes
    /// null to GetTextFromStat.
    /// </summary>
    protected override void PopulateScrollStats(int index, ScrollElement newScrollElement, StatMold[] stats) {
        for (int j = 0; j < statMolds.Count; j++) {
            StatMold statMold = statMolds[j];
            Text dataField = newScrollElement.dataFields[j];
            StatMold statMoldLookup = Array.Find(stats, (StatMold targetStat) => targetStat.name.Equals(statMold.name));
            dataField.text = GetTextFromStat(statMoldLookup);
            if (newScrollElement.atLevelImage != null && research != null && research.GetLevel() == index) {
                newScrollElement.atLevelImage.gameObject.SetActive(true);
            }
        }
    }
}
