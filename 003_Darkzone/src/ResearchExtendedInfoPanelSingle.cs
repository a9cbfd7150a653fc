/*
 * Fills an extended info panel for one research type: a header with the localized name, a
 * description with the name tinted in front, an icon, and one scroll row per research level
 * showing that level's first stat. PopulateInfoPanel stores the player's research and builds the
 * text, then FindStats labels the stat column through SetupStatName and spawns the rows. When the
 * inverse display is chosen, SetupStatName depends on IdentifyStatNames to gather the stats. Each
 * time the panel is enabled, a coroutine scrolls the list toward the player's current level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using MeltaTro.Scene;

[Serializable]
public class ResearchExtendedInfoPanelSingle : ExtendedInfoPanel, BelsaNex.ClientUnity.Activity.Panel.IPanel
{
    /// <summary>
    /// The player's research record from the last PopulateInfoPanel call; when it is null, the list
    /// stays at the top and no row is marked as the current level.
    /// </summary>
    private Research research;

    public Text researchDescription;
    public Image researchBackground;
    public Image researchIcon;

    public void OnEnable()
    {
        StartCoroutine(SnapScrollRect());
    }

    private IEnumerator SnapScrollRect()
    {
        yield return UnityUtils.WaitEndOfFrame;
        int currentLevel = 0;
        if (research != null)
        {
            currentLevel = research.GetLevel();
        }
        // Levels 0 to 2 keep the view at the top; the position is only scaled from level 3 upward.
        if (scrollRect != null && currentLevel > 2)
        {
            ResearchMold resMold = MoldManager.Get().GetMold<ResearchMold>(research.Subtype);
            float totalSteps = resMold.levels.Length - 1;
            // Level entry 0 never becomes a row, so the rows are levels 1 to Length-1. Example: 11
            // entries give totalSteps 10; at level 5, normSteps is 4/9 ≈ 0.44 and y becomes about
            // 0.56, where 1 is the top.
            float normSteps = (currentLevel - 1) / (totalSteps - 1);
            scrollRect.normalizedPosition = new Vector2 { y = 1 - normSteps };
        }
        else if (scrollRect != null)
        {
            scrollRect.normalizedPosition = Vector2.one;
        }
    }

    public virtual void PopulateInfoPanel(Research research, ResearchType researchType, PlayerDisplayStatsType displayPlayerStat)
    {
        this.research = research;
        scrollElements = new List<GameObject>();

        string researchSubtype = EnumUtils.GetResearchSubtype(researchType);
        ResearchMold researchMold = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);

        string researchName = LanguageContext.GetServerLanguageEntry(researchMold.name);
        headerPanelLabel.text = LanguageContext.GetScriptLanguageEntry("extended_info_text") + researchName;
        
        string researchBoxText = GameScene.GetResearchDescription(researchType);
        // Rich text: the research name is bracketed and tinted, then followed by the description.
        string detailedText = "<color=#C3CEE6>[" + researchName + "]</color> " + researchBoxText;
        researchDescription.text = detailedText;
        researchIcon.sprite = SpriteUtils.GetSprite(researchType);

        // Research without level data gets only the header, description and icon, with no rows.
        if (researchMold.levels == null)
        {
            return;
        }
        FindStats(researchMold, scrollingElement, displayPlayerStat);
    }

    private void SetupStatName(ResearchMold research, PlayerDisplayStatsType displayPlayerStat)
    {
        // Inverse display names the column after the first distinct stat found across the levels;
        // every other display type uses its own description text.
        if (displayPlayerStat == PlayerDisplayStatsType.inverse)
        {
            IdentifyStatNames(research);
            string result = LanguageContext.GetServerLanguageEntry(statMolds[0].name);
            dataFieldLabels[0].text = result;
        }
        else
        {
            dataFieldLabels[0].text = GameScene.GetDisplayDescription(displayPlayerStat);
        }
    }

    /// <summary>
    /// Collects each stat subtype once, in the order it is first met while walking up from level 1.
    /// Level entry 0 and levels with null stats are skipped. PrepareStatMoldList runs before the
    /// walk.
    /// </summary>
    protected virtual void IdentifyStatNames(ResearchMold research)
    {
        PrepareStatMoldList();
        for (int i = 1; i < research.levels.Length; i++)
        {
            ResearchLevelMold currentLevel = research.GetLevelAt(i);
            StatMold[] currentStats = currentLevel.stats;
            if (currentStats == null)
            {
                continue;
            }
            for (int j = 0; j < currentStats.Length; j++)
            {
                StatMold stat = currentStats[j];
                // Matching is by subtype, so a stat that repeats on every level is kept only from
                // its first level.
                bool isNewStat = statMolds.Find((StatMold targetStat) => targetStat.subtype.Equals(stat.subtype)) == null;
                if (isNewStat)
                {
                    statMolds.Add(stat);
                }
            }
        }
    }

    protected virtual void FindStats(ResearchMold researchMold, GameObject scrollElement, PlayerDisplayStatsType displayPlayerStat)
    {
        SetupStatName(researchMold, displayPlayerStat);

        // Flipped after each spawned row so that backgrounds alternate; levels without stats spawn
        // nothing and leave it as it is.
        bool useAlt = false;
        for (int i = 1; i < researchMold.levels.Length; i++)
        {
            ResearchLevelMold currentLevel = researchMold.GetLevelAt(i);
            StatMold[] currentStats = currentLevel.stats;
            if (currentStats == null)
            {
                continue;
            }
            GameObject spawnElement = UnityUtils.InstantiateFromPrefab(scrollElement, scrollView);
            ScrollElement activeElement = spawnElement.GetComponent<ScrollElement>();
            scrollElements.Add(spawnElement);

            SetBackgroundColor(spawnElement, useAlt);
            useAlt = !useAlt;

            // Level info
            activeElement.levelField.text = i.ToString();

            // Only the level's first stat fills the single data column; the inverse display passes
            // true to GetTextFromStat.
            Text dataField = activeElement.dataFields[0];
            if (displayPlayerStat == PlayerDisplayStatsType.inverse)
            {
                dataField.text = GetTextFromStat(currentStats[0], true);
            }
            else
            {
                dataField.text = GetTextFromStat(currentStats[0]);
            }

            // Check for level indicator
            if (activeElement.atLevelImage != null && research != null && research.GetLevel() == i)
            {
                // Only the row whose index equals the player's current level turns on its
                // indicator, and only when the prefab has that image.
                activeElement.atLevelImage.gameObject.SetActive(true);
            }
        }
    }
}
