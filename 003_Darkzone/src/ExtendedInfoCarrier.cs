/*
 * Fills a carrier's extended info panel with one row per carrier level, building its stat columns
 * at runtime from the stats in the carrier mold. Init stores the carrier, clears earlier rows,
 * sets the header and, when levels exist, calls FindStats. FindStats collects the distinct stat
 * subtypes into statMolds, creates one subheader per column, adds a row for each level that has
 * stats, and then sets the description and icon. OnEnable waits a frame and scrolls towards the
 * level of the carrier stored by Init.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class ExtendedInfoCarrier : ExtendedInfoPanelDynamic, IPanel
{
    #region Fields/Properties
    public Text carrierDescription;
    public Image carrierIcon;

    /// <summary>
    /// Set by Init and read by SnapScrollRect and FindStats; while it is null, currentLevel stays 0
    /// and the list snaps to the top.
    /// </summary>
    private Carrier carrier;
    #endregion

    public void OnEnable()
    {
        StartCoroutine(SnapScrollRect());
    }

    public virtual IEnumerator SnapScrollRect()
    {
        //Do this in a coroutine because if we check the scroll rect right away its normalized position will always be (0,1) (default).
        yield return UnityUtils.WaitEndOfFrame;

        int currentLevel = 0;
        if (carrier != null)
        {
            currentLevel = carrier.GetLevel();
        }

        //snap scroll rect to current level
        if (scrollRect != null && currentLevel > 1)
        {
            // Example: level 3 gives (3 - 1) / 4 = 0.5, so y is 0.5; level 5 gives 1.0, so y is 0.
            // The initializer leaves x at 0.
            float snapStart = (currentLevel - 1.0f) / 4.0f;
            scrollRect.normalizedPosition = new Vector2 { y = 1.0f - snapStart };
        }
        else
        {
            scrollRect.normalizedPosition = Vector2.one;
        }
    }

    public void Init(Carrier carrier)
    {
        this.carrier = carrier;

        // Resets the row and dynamic column lists from an earlier Init before new items are added.
        PrePopulate();
        LabelHeader(carrier.Name);
        if(carrier.levels == null)
        {
            return;
        }
        
        FindStats(carrier);
    }
    
    protected void FindStats(Carrier carrier)
    {
        // The column list must be empty before IdentifyStatNames adds subtypes, or columns from
        // the previous carrier would remain.
        PrepareStatMoldList();

        LabelColumns(carrier.Mold);

        bool alternateColor = false;
        CarrierLevelMold[] levels = carrier.Mold.levels;
        //Skip first element (level 0; unused).
        for (int i = 1; i < levels.Length; i++)
        {
            CarrierLevelMold levelMold = levels[i];

            // Levels with null or empty stats get no row and do not flip the stripe color, so the
            // visible rows still alternate.
            if (!ValidateLevel(levelMold))
            {
                continue;
            }

            GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
            ScrollElement newScrollElementScript = newScrollElement.GetComponent<ScrollElement>();

            scrollElements.Add(newScrollElement);

            SetBackgroundColor(newScrollElement, alternateColor);
            alternateColor = !alternateColor;

            // The label is the array index i, which the at-level check below also compares
            // against.
            PopulateScrollElement(i, newScrollElementScript, levelMold.stats);

            // The marker is shown only on the row whose index equals the carrier's level, which
            // must be above 0. It is shifted 30 left on x from its prefab position.
            if (newScrollElementScript.atLevelImage != null && carrier != null && carrier.GetLevel() > 0 && carrier.GetLevel() == i)
            {
                float xPos = newScrollElementScript.atLevelImage.transform.localPosition.x;
                float yPos = newScrollElementScript.atLevelImage.transform.localPosition.y;

                newScrollElementScript.atLevelImage.transform.localPosition = new Vector2(xPos - 30, yPos);
                newScrollElementScript.atLevelImage.gameObject.SetActive(true);
            }
        }

        UpdateCarrierDetails(carrier);
    }

    private void UpdateCarrierDetails(Carrier carrier)
    {
        // The description depends only on the carrier type derived from the subtype; the icon name
        // also depends on the level.
        CarrierType carrierType = EnumUtils.GetCarrierType(carrier.Subtype);
        string description = GameScene.GetDropshipDescription(carrierType);
        carrierDescription.text = description;

        Sprite icon = ResourceManager.GetDropshipSpriteResource(EnumUtils.GetCarrierSpriteName(carrier.Level, carrier.Subtype));
        carrierIcon.sprite = icon;
    }

    protected void LabelColumns(CarrierMold carrierMold)
    {
        IdentifyStatNames(carrierMold);

        if (statMolds.Count != dataFieldLabels.Length)
        {
            LogUtils.LogWarning(GetType() + " -  Number of stats " + statMolds.Count + " doesn't equal number of fields " + dataFieldLabels.Length + ".");

            return;
        }
    }

    protected bool ValidateLevel(CarrierLevelMold levelMold)
    {
        return levelMold.stats != null && levelMold.stats.Length > 0;
    }

    protected void IdentifyStatNames(CarrierMold carrierMold)
    {
        CarrierLevelMold[] levels = carrierMold.levels;
        //Skip first element (level 0; unused).
        for (int i = 1; i < levels.Length; i++)
        {
            CarrierLevelMold levelMold = levels[i];
            StatMold[] stats = levelMold.stats;

            if (stats != null)
            {
                UniqueStatIdentification(stats);
            }
            else
            {
                LogUtils.LogWarning("STATS ARE NULL");
            }
        }

        // Runs only after every level has been scanned, so exactly one subheader is made per
        // distinct subtype.
        ColumnLabelCreation();
    }
}
