/*
 * Shows hero armory gear rarity by level band: five rows, each with a level range header and a
 * rarity label. OnEnable finds the highest-level hero armory in the current home and maps its
 * level to a band through bandData. It builds the rows on the first enable only, marks that band's
 * row, and waits a frame before scrolling towards it. levelHeaders, bandData, labels and
 * numberOfBands run in parallel and must keep the same band count.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoPanelHeroArmory : WindowPanel
{
    #region Fields/Properties
    public static List<string> levelHeaders = new List<string>()
    {
        "1-4",
        "5-8",
        "9-12",
        "13-16",
        "17-22"
    };

    //Scroll Rects
    public GameObject scrollingElement;
    public RectTransform scrollView;
    public ScrollRect scrollRect;
    //Lists
    private List<GameObject> scrollElements;
    //Band configuration
    public int[][] bandData = new int[][]
    {
        new int[] { 1, 2, 3, 4 },
        new int[] { 5, 6, 7, 8 },
        new int[] { 9, 10, 11, 12 },
        new int[] { 13, 14, 15, 16 },
        new int[] { 17, 18, 19, 20, 21, 22 }
    };

    private string[] labels = new string[]
    {
        "rarity_core",
        "rarity_uncommon",
        "rarity_rare",
        "rarity_epic",
        "rarity_augmented",
    };

    /// <summary>
    /// This is the bound of the row loop; levelHeaders and labels are indexed with the same i, so
    /// each needs at least this many entries.
    /// </summary>
    private static int numberOfBands = 5;
    #endregion

    private void OnEnable()
    {

        City playerPlace = Player.GetCurrentHome();

        //We need to determine what band our hero armory is sitting at to snap-scroll to that element.
        Structure heroArmory = playerPlace.GetHighestLevelStructureByBuildingType(StructureType.HeroArmory);

        Shop shop = GameManager.Instance.InstanceManager.Shop;
        List<Item> items = shop.GetItems(ShopCategoryType.Gear);
        if (items == null)
        {
            LogUtils.Log("No items in category: " + ShopCategoryType.Gear);
        }

        //Derive structure's band from its level.
        int band = 0;
        if (heroArmory != null)
        {
            int currentLevel = heroArmory.GetLevel();
            // Example: level 10 is found in bandData[2], so band is 2; level 0 or 23 is in no
            // array, so band stays 0.
            for (int i = 0; i < bandData.Length; i++)
            {
                int index = System.Array.IndexOf(bandData[i], currentLevel);
                if (index > -1)
                {
                    band = i;
                    break;
                }
            }
        }

        //If the scroll elements don't exist yet, let's instantiate the bands.
        if (scrollElements == null)
        {
            // Starts at true, so the first row here gets evenColor.
            bool alternateColor = true;
            scrollElements = new List<GameObject>();
            for (int i = 0; i < numberOfBands; i++)
            {
                GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
                ScrollElement newScrollElementScript = newScrollElement.GetComponent<ScrollElement>();

                scrollElements.Add(newScrollElement);

                SetBackgroundColor(newScrollElement, alternateColor);
                alternateColor = !alternateColor;

                newScrollElementScript.levelField.text = levelHeaders[i];
                newScrollElementScript.dataFields[0].text = LanguageContext.GetScriptLanguageEntry(labels[i]);

                if (newScrollElementScript.atLevelImage != null && band == i)
                {
                    newScrollElementScript.atLevelImage.gameObject.SetActive(true);
                }
            }
        }

        StartCoroutine(SnapScrollRect(band));
    }

    private IEnumerator SnapScrollRect(int band)
    {
        //Do this in a coroutine because if we check the scroll rect right away its normalized position will always be (0,1) (default).
        yield return UnityUtils.WaitEndOfFrame;

        //snap scroll rect to current band
        if (scrollRect != null)
        {
            // Bands 0 and 1 keep the current position. Example: band 2 gives 2 / 5 = 0.4, so y is
            // 0.6; band 4 gives 0.8, so y is 0.2.
            if (band > 1)
            {
                float snapStart = (float) band / numberOfBands;
                scrollRect.normalizedPosition = new Vector2 { y = 1.0f - snapStart };
            }
        }
        else
        {
            scrollRect.normalizedPosition = Vector2.one;
        }
    }
    
    private void SetBackgroundColor(GameObject gameObject, bool alternateColor)
    {
        gameObject.GetComponent<Image>().color = alternateColor ? TextUtils.evenColor : TextUtils.oddColor;
    }

    public void OnExtendedInfoButtonBackClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
