/*
 * Shows a fixed ten-row table of bonus bands and highlights the band containing the level of the
 * current home's highest-level ShardCondenser. levelHeaders, bandData and percentageBonuses are
 * parallel arrays indexed by band, and numberOfBands must match their length. OnEnable finds the
 * current band, builds the rows on first use and refreshes the highlight. It then starts
 * SnapScrollRect to scroll toward that band, and the back handler returns through ActivityManager.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

public class ExtendedInfoShardReactorPanel : WindowPanel
{
    public static List<string> levelHeaders = new List<string> {
        "1-4",
        "5-8",
        "9-12",
        "13-16",
        "17",
        "18",
        "19",
        "20",
        "21",
        "22"
    };

    /// <summary>
    /// These are the levels covered by each band, and the band index found here selects the
    /// matching header, bonus and highlighted row. For example, level 10 is in bandData[2], so the
    /// "9-12" row is marked.
    /// </summary>
    public int[][] bandData = {
        new [] {1, 2, 3, 4},
        new [] {5, 6, 7, 8},
        new [] {9, 10, 11, 12},
        new [] {13, 14, 15, 16},
        new [] {17},
        new [] {18},
        new [] {19},
        new [] {20},
        new [] {21},
        new [] {22}
    };

    private float[] percentageBonuses = {
        0.25f,
        0.5f,
        0.75f,
        1.0f,
        1.25f,
        1.5f,
        1.75f,
        2.0f,
        2.5f,
        3.0f
    };

    /// <summary>
    /// Used both as the number of rows built and as the divisor when scrolling.
    /// </summary>
    private static int numberOfBands = 10;

    public GameObject scrollingElement;
    public RectTransform scrollView;
    public ScrollRect scrollRect;
    private List<GameObject> scrollElements;

    void OnEnable() {
        City currentHome = Player.GetCurrentHome();
        Structure shardReactor = currentHome.GetHighestLevelStructureByBuildingType(StructureType.ShardCondenser);

        // Stays 0, highlighting the first row, when there is no reactor or when its level appears
        // in no band.
        int currentBand = 0;

        if(shardReactor != null) {
            var level = shardReactor.GetLevel();
            for (int i = 0; i < bandData.Length; i++) {
                int index = Array.IndexOf(bandData[i], level);
                if(index > -1) {
                    currentBand = i;
                    break;
                }
            }
        }

        // Rows are built only on the first enable; the highlight is refreshed on every enable.
        if (scrollElements == null)
        {
            // Starting at true gives the first row TextUtils.evenColor.
            bool alternateColor = true;
            scrollElements = new List<GameObject>();
            for (int i = 0; i < numberOfBands; i++)
            {
                GameObject newElementGameObject = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
                ScrollElement newScrollElement = newElementGameObject.GetComponent<ScrollElement>();
                scrollElements.Add(newElementGameObject);
                SetBackgroundColor(newElementGameObject, alternateColor);
                alternateColor = !alternateColor;
                newScrollElement.levelField.text = levelHeaders[i];
                newScrollElement.dataFields[0].text = CostUtils.DisplayModifierAsNeutralPercentage(percentageBonuses[i]);
                // The refresh loop below sets this marker again and also clears it on the other
                // rows.
                if (newScrollElement.atLevelImage != null && currentBand == i)
                {
                    newScrollElement.atLevelImage.gameObject.SetActive(true);
                }
            }
        }

        for (int i = 0; i < scrollElements.Count; i++)
        {
            ScrollElement element = scrollElements[i].GetComponent<ScrollElement>();
            if (element.atLevelImage != null)
            {
                element.atLevelImage.gameObject.SetActive(currentBand == i);
            }
        }

        StartCoroutine(SnapScrollRect(currentBand));

    }

    private IEnumerator SnapScrollRect(int band) {
        yield return UnityUtils.WaitEndOfFrame;

        if (scrollRect != null) {
            // Bands 0 and 1 keep the list at the top; band 2 gives 2/10 = 0.2, so y = 0.8, and
            // band 9 gives y = 0.1.
            if (band > 1) {
                float normalizedPosition = (float)band / numberOfBands;
                scrollRect.normalizedPosition = new Vector2 {
                    y = 1.0f - normalizedPosition
                };
            } else {
                scrollRect.normalizedPosition = Vector2.one;
            }
        }
    }

    public void OnExtendedInfoButtonBackClick()
    {
        ActivityManager.Back();
    }

    private void SetBackgroundColor(GameObject gameObject, bool alternateColor)
    {
        gameObject.GetComponent<Image>().color = (alternateColor ? TextUtils.evenColor : TextUtils.oddColor);
    }

    /// <summary>
    /// Returning true reports this panel as one that blocks input.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }
}
