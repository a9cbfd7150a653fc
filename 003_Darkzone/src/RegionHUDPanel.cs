/*
 * Shows the current region's name in the HUD and, when that region is shut down, a relocation
 * countdown with an info button. Every lookup gets the current realm id from GameScene and its
 * RealmCache from RealmController. If realm data is not loaded at Start, the panel shows a
 * placeholder and a spinner and subscribes to the cache's update event. It then refreshes the name
 * and merge info each time the event fires, until OnDestroy unsubscribes. ShowRealmInfo and
 * ShowLocked switch between the region display and a locked display, and the click callbacks open
 * the region map or the transfer info panel.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using System;
using UnityEngine;

using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;

public class RegionHUDPanel : MonoBehaviour
{
    [Translate("{0} to relocate")]
    public const string relocateTimerString = "region_merge_hud_to_relocate";
    [Translate("Relocate now!")]
    public const string relocateNowTimerString = "region_merge_hud_relocate_now";

    public Text regionLabel;
    public Text regionName;
    public GameObject regionIcon;
    public Button regionPanelButton;

    public Image iconGlow;

    public Text relocationTimer;
    public GameObject relocationTimerContainer;
    public Button regionMergeInfoButton;
    public VerticalLayoutGroup panelLayoutGroup;
    public GameObject spinner;
    public Image lockedIcon;
    public Text regionStatus;
    /// <summary>
    /// Cache subscribed to in AddRealmInfoListener, kept so OnDestroy removes the handler from the
    /// same instance.
    /// </summary>
    private RealmCache subscribedRealmCache;

    public void Start()
    {
        // When the name is already known, nothing is subscribed and the timer and info button keep
        // the state they have in the scene.
        if (!UpdateRealmName())
        {
            AddRealmInfoListener();
            relocationTimerContainer.SetActive(false);
            ToggleRelocateInfoButton(false);
        }
        regionPanelButton.interactable = true;
    }

    private void ToggleRelocateInfoButton(bool isActive)
    {
        regionMergeInfoButton.gameObject.SetActive(isActive);
        // Right padding of 100 leaves room for the info button when it is shown; padding is 0 when
        // it is hidden.
        panelLayoutGroup.padding.right = isActive ? 100 : 0;
    }

    public void ShowRealmInfo()
    {
        regionLabel.gameObject.SetActive(true);
        regionName.gameObject.SetActive(true);
        regionIcon.SetActive(true);
        lockedIcon.gameObject.SetActive(false);
        regionStatus.gameObject.SetActive(false);
        UpdateRealmName();
        UpdateRegionMergeInfo();
    }

    public void ShowLocked()
    {
        regionLabel.gameObject.SetActive(false);
        regionName.gameObject.SetActive(false);
        regionIcon.SetActive(false);
        lockedIcon.gameObject.SetActive(true);
        regionStatus.gameObject.SetActive(true);
    }

    /// <summary>
    /// Writes "-" while the realm is unknown and returns whether a real name was found. It is
    /// virtual so the standalone panel can fill a second label.
    /// </summary>
    protected virtual bool UpdateRealmName()
    {
        string realmName = GetRealmName();
        regionName.text = realmName ?? "-";
        return realmName != null;
    }

    protected virtual void UpdateRegionMergeInfo()
    {
        if (relocationTimer == null) return;
        GameScene gameScene = GameScene.Get();
        if (gameScene == null) return;

        long realmId = gameScene.worldMapController.GetCurrentRealmId();
        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(realmId);
        // A realm whose data is missing counts as not shut down. A shutdown shows the timer, the
        // info button and the icon glow together.
        bool isRealmShutdown = realmCache.Realm != null && realmCache.Realm.Shutdown;
        relocationTimerContainer.SetActive(isRealmShutdown);
        ToggleRelocateInfoButton(isRealmShutdown);
        iconGlow.gameObject.SetActive(isRealmShutdown);
        if (isRealmShutdown)
        {
            relocationTimer.text = UpdateRelocationTimerText(realmCache.Realm.ShutdownTime);
        }
    }

    /// <summary>
    /// Formats the time left until shutdown, measured against server time. Under a day with two or
    /// more hours gives two-digit hours (5 hours shows 05). One to six days gives two-digit days.
    /// Seven days or more gives whole weeks, so 15 days shows 2. Anything else, including under two
    /// hours or a time already passed, returns the orange relocate-now text.
    /// </summary>
    private string UpdateRelocationTimerText(long shutdownTime)
    {
        string timeString;

        long secondsAsLong = shutdownTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();
        TimeSpan t = TimeSpan.FromSeconds(secondsAsLong);
        if (t.Hours > 1 && t.Days < 1)
        {
            timeString = string.Format("{0:D2}" + LanguageContext.GetScriptLanguageEntry("hours_short"), t.Hours);
        }
        else if (t.Days >= 1 && t.Days < 7)
        {
            timeString = string.Format("{0:D2}" + LanguageContext.GetScriptLanguageEntry("days_short"), t.Days);
        }
        else if (t.Days >= 7)
        {
            int weeks = t.Days / 7;
            if (weeks < 10)
            {
                timeString = string.Format("{0:D1}" + LanguageContext.GetScriptLanguageEntry("short_week"), weeks);
            }
            else
            {
                timeString = string.Format("{0:D2}" + LanguageContext.GetScriptLanguageEntry("short_week"), weeks);
            }
        }
        else
        {
            return TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry(relocateNowTimerString), TextUtils.orangeHex);
        }

        // The time value is coloured orange and inserted into the localized relocate text.
        return string.Format(LanguageContext.GetScriptLanguageEntry(relocateTimerString), TextUtils.AddColorTags(timeString, TextUtils.orangeHex));
    }

    private void AddRealmInfoListener()
    {
        GameScene gameScene = GameScene.Get();
        if (gameScene == null)
        {
            return;
        }

        //realm info is not guaranteed to be retrieved at time of event, turn on spinner til we do get it
        if (spinner != null)
        {
            spinner.SetActive(true);
        }

        long realmId = gameScene.worldMapController.GetCurrentRealmId();
        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(realmId);
        // The handler stays attached after the first update, so later realm updates also refresh
        // the panel.
        realmCache.RealmUpdateEvent += OnRealmInfoRetrieved;
        subscribedRealmCache = realmCache;
    }

    private void OnDestroy()
    {
        if (subscribedRealmCache != null)
        {
            subscribedRealmCache.RealmUpdateEvent -= OnRealmInfoRetrieved;
            subscribedRealmCache = null;
        }
    }

    private void OnRealmInfoRetrieved(object sender, EventArgs e)
    {
        if (spinner != null)
        {
            spinner.SetActive(false);
        }
        UpdateRealmName();
        UpdateRegionMergeInfo();
    }

    protected string GetRealmName()
    {
        GameScene gameScene = GameScene.Get();
        if (gameScene == null)
        {
            return null;
        }

        long realmId = gameScene.worldMapController.GetCurrentRealmId();
        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(realmId);

        // Null while the cache has no realm yet; callers treat that as not loaded.
        return realmCache.Realm?.GetName();
    }


    //callbacks
    public void OnClick()
    {
        // Does nothing outside a game scene; otherwise switches the HUD to the region map.
        GameScene gameScene = GameScene.Get();
        if (gameScene == null)
        {
            return;
        }

        UIController uiController = UIController.GetUIController();
        HudStateManager hudStateManager = uiController.mainHudPanel.hudStateManager;
        hudStateManager.ShowRegionMap();
    }

    /// <summary>
    /// Passes the current realm to the transfer info panel, then shows it through ActivityManager;
    /// without a game scene nothing opens.
    /// </summary>
    public void OnRegionMergeInfoClick()
    {
        UIController uiController = UIController.GetUIController();
        RegionTransferInfoPanel regionTransferInfoPanel = uiController.mainHudPanel.regionTransferInfoPanel;
        GameScene gameScene = GameScene.Get();
        if (gameScene == null)
        {
            return;
        }

        long realmId = gameScene.worldMapController.GetCurrentRealmId();
        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(realmId);
        regionTransferInfoPanel.Init(realmCache.Realm);
        ActivityManager.Show(regionTransferInfoPanel);
    }
}
