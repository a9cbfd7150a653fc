/*
 * Builds one row per cache of the current player from cachePrefab under scrollView when enabled,
 * and destroys the rows on disable. Alliance events keep the list current: a received cache or a
 * claim of all rebuilds every row, a single claimed or dismissed cache removes only its row, and a
 * claim response hands its rewards to the rewards panel. After each change UpdateClaimAll sets the
 * claim-all button and the empty-state container from the row count. Collecting one cache or
 * claiming all opens the rewards popup.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the player's alliance caches, one AllianceCachePanel row each. A row's collect, or claim
/// all, opens the rewards panel, which shows the rewards when the server's answer arrives.
/// </summary>
public class AllianceCachesPanel : WindowPanel
{
    public Transform scrollView;
    public GameObject cachePrefab;
    public GameObject noCachesContainer;
    public Button claimAllButton;
    public Button helpButton;

    public AllianceCacheRewardsPanel cacheRewardsPanel;
    public AllianceCacheLevelHelpPanel cacheLevelHelpPanel;

    /// <summary>
    /// Rows this panel instantiated; each has OnCollectClicked attached, and every path that drops
    /// a row detaches it before destroying the row's object.
    /// </summary>
    private readonly List<AllianceCachePanel> cacheRows = new List<AllianceCachePanel>();

    public void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so each enable leaves one handler.
        PlayerEvents.HandlePlayerEvents(events =>
        {
            events.AllianceEvent += OnAllianceEvent;
        });
        claimAllButton.onClick.AddListener(OnClaimAllButtonClick);
        helpButton.onClick.AddListener(OnHelpButtonClick);

        PopulatePanel();
    }

    public void OnDisable()
    {
        PlayerEvents.HandlePlayerEvents(events =>
        {
            events.AllianceEvent -= OnAllianceEvent;
        });
        claimAllButton.onClick.RemoveListener(OnClaimAllButtonClick);
        helpButton.onClick.RemoveListener(OnHelpButtonClick);
        // The rows go on disable, so the next enable builds them anew from the player's caches at
        // that time.
        ClearCacheRows();
    }

    void PopulatePanel()
    {
        // Cleared first so a rebuild never keeps rows of an earlier list; with no player the panel
        // stays empty and the claim-all state is not updated.
        ClearCacheRows();
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        List<Cache> caches = player.GetCaches();
        for (int i = 0; i < caches.Count; i++)
        {
            GameObject rowObject = UnityUtils.InstantiateFromPrefab(cachePrefab, scrollView);
            AllianceCachePanel row = rowObject.GetComponent<AllianceCachePanel>();
            row.SetCache(caches[i]);
            row.CollectClicked += OnCollectClicked;
            cacheRows.Add(row);
        }
        UpdateClaimAll();
    }

    void ClearCacheRows()
    {
        for (int i = 0; i < cacheRows.Count; i++)
        {
            cacheRows[i].CollectClicked -= OnCollectClicked;
            Destroy(cacheRows[i].gameObject);
        }
        cacheRows.Clear();
    }

    void RemoveCacheRow(Cache cache)
    {
        // A cache without a row changes nothing, but the claim-all state is still refreshed.
        AllianceCachePanel row = cacheRows.Find(cacheRow => cacheRow.IsSameCache(cache));
        if (row != null)
        {
            row.CollectClicked -= OnCollectClicked;
            cacheRows.Remove(row);
            Destroy(row.gameObject);
        }
        UpdateClaimAll();
    }

    void UpdateClaimAll()
    {
        bool hasCaches = cacheRows.Count > 0;
        // With no rows the button turns Disabled and the empty-state container shows, as after the
        // last row is removed.
        ButtonUtils.ChangeButtonType(hasCaches ? ButtonType.PrimaryActive : ButtonType.Disabled, claimAllButton);
        // The empty-state container is optional; without one only the button changes.
        if (noCachesContainer != null)
        {
            noCachesContainer.SetActive(!hasCaches);
        }
    }

    void OnAllianceEvent(object sender, EventArgs e)
    {
        AllianceEventArgs allianceEvent = e as AllianceEventArgs;
        if (allianceEvent == null)
        {
            return;
        }

        switch (allianceEvent.EventType)
        {
            case AllianceEventType.CacheReceived:
            case AllianceEventType.ClaimCaches:
                // These two events rebuild the whole list from the player's caches rather than
                // adjusting single rows.
                PopulatePanel();
                break;
            case AllianceEventType.CacheClaim:
            case AllianceEventType.CacheDismissed:
                // These two event types are expected to carry AllianceCacheEventArgs; the cast
                // throws for any other.
                RemoveCacheRow(((AllianceCacheEventArgs) allianceEvent).Cache);
                break;
            case AllianceEventType.ClaimCacheResponse:
                AllianceCacheCollectResultEventArgs resultEvent = (AllianceCacheCollectResultEventArgs) allianceEvent;
                // A response without rewards leaves the rewards panel as it was.
                if (resultEvent.HasRewards())
                {
                    cacheRewardsPanel.SetRewards(resultEvent.Result);
                }
                break;
        }
    }

    /// <summary>
    /// Shown over this window, which stays enabled to hand it the rewards when they arrive.
    /// </summary>
    void ShowRewardsPanel()
    {
        cacheRewardsPanel.Init();
        ActivityManager.Show(cacheRewardsPanel, PanelType.Popup, false);
    }

    void OnCollectClicked()
    {
        ShowRewardsPanel();
    }

    void OnClaimAllButtonClick()
    {
        Player player = Player.GetCurrentPlayer();
        // Checks the player's caches, not the rows, so nothing is sent when there is nothing to
        // claim.
        if (player == null || player.GetCaches().Count == 0)
        {
            return;
        }

        BaseTask task = new AllianceClaimCachesTask();
        // The rewards popup opens only once the task was sent; a send that fails is logged and
        // nothing opens.
        if (task.Execute())
        {
            ShowRewardsPanel();
        }
        else
        {
            LogUtils.LogWarning("Failed to claim alliance caches");
        }
    }

    void OnHelpButtonClick()
    {
        ActivityManager.Show(cacheLevelHelpPanel);
    }

    public void OnCloseButtonClick()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
