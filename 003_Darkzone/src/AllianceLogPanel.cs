/*
 * Shows the player's alliance notifications as a scrolling list while the panel is enabled, and
 * keeps that list current. On enable it subscribes to session notification events and rebuilds the
 * list. The rebuild uses the alliance notification cache directly if it is already parsed;
 * otherwise it waits for the cache's parse event. A rebuild clears the old entries, marks every
 * notification as display-read, and then spawns one entry per frame through a coroutine. Alliance
 * notifications that arrive later are inserted at the top. Every spawned entry is tracked in one
 * list, which is handed to the clearing helper on each rebuild and in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class AllianceLogPanel : WindowPanel
{
    public Transform scrollView;
    public ScrollRect scrollRect;

    /// <summary>
    /// Handle of the spawning coroutine, kept so that a new rebuild can stop an unfinished one
    /// before starting its own.
    /// </summary>
    private Coroutine currentRoutine;
    /// <summary>
    /// Holds every entry created by SpawnNotificationUI, from both live inserts and batch spawns,
    /// so one clearing call removes both kinds.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();

    public void OnEnable()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            // Subscribed on every enable and removed in OnDisable, so enables and disables that
            // come in pairs keep a single handler attached.
            session.NetworkEventHandler.NotificationEvents += OnNotificationEvent;
        }

        // Rebuilds on every enable, because OnDisable cleared all entries.
        RepopulateScrollView();
    }

    private void OnNotificationEvent(object sender, EventArgs e)
    {
        NetworkNotificationEvent eventArgs = e as NetworkNotificationEvent;

        // Check if notification is of alliance category
        NotificationCategory category = eventArgs.BaseNotification.notification.GetCategory();
        if (category is NotificationCategory.Alliance)
        {
            // Create notification on top
            GameObject newEntry = AddNotification(eventArgs.BaseNotification);
            if (newEntry != null)
            {
                // Batch entries are appended in order, but a live entry is moved to the first
                // child of scrollView. A live entry also skips the display-read loop;
                // AddNotification sets notification.Read on it instead.
                newEntry.transform.SetAsFirstSibling();
            }
        }
    }

    private void RepopulateScrollView()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        // Check if notification cache is parsed
        PlayerNotificationCategoryCache categoryCache =
            player.Controller.notificationCache.GetNotificationCache(NotificationCategory.Alliance);
        // An unparsed cache starts parsing from the alliance's notification data, and the list is
        // built later in OnNotificationsParsed. When the cache is already parsed, the list is
        // built straight away.
        if (!categoryCache.IsInitialised())
        {
            categoryCache.ParseNotificationsAsync(player.NetworkAlliance.notifications);
            categoryCache.NotificationParseEvent += OnNotificationsParsed;
        }
        else
        {
            var baseNotifications = categoryCache.GetBaseNotifications();
            SpawnNotificationsUI(baseNotifications);
        }

        // Set scrollrect at bottom
        StartCoroutine(SnapScrollRect());
    }

    private void OnNotificationsParsed(object sender, EventArgs e)
    {
        // The sender is taken to be the cache that raised the event. The handler unsubscribes
        // first, so it runs once for each subscription made by RepopulateScrollView.
        PlayerNotificationCategoryCache cache = (PlayerNotificationCategoryCache) sender;
        cache.NotificationParseEvent -= OnNotificationsParsed;

        // Should never happen as this event is raised for specifically alliance category
        if (cache.GetCategory() != NotificationCategory.Alliance)
        {
            return;
        }
        
        var baseNotifications = cache.GetBaseNotifications();
        SpawnNotificationsUI(baseNotifications);
    }

    private void SpawnNotificationsUI(List<BaseNotification> baseNotifications)
    {
        // Clear scroll view first
        UnityUtils.ClearGameObjectList(scrollElements);

        // A null list still leaves the view empty, because the clear runs before this check.
        if (baseNotifications == null)
            return;
        
        // Set notification read
        for (int i = 0; i < baseNotifications.Count; i++)
        {
            BaseNotification baseNotification = baseNotifications[i];
            // Every notification in the batch is flagged as read before any UI is spawned, so an
            // entry counts as read even if the coroutine is stopped before reaching it.
            if (!baseNotification.NotificationDisplayRead)
            {
                baseNotification.NotificationDisplayRead = true;
            }
        }
        
        // Stop the spawning Coroutine if there is one
        if (currentRoutine != null)
        {
            // Without this stop, an old routine and a new one could interleave entries from two
            // lists in the same view.
            StopCoroutine(currentRoutine);
        }

        // Spawn in the UI elements over time for a smoother experience
        currentRoutine = StartCoroutine(SpawnNotificationsUIRoutine(baseNotifications));
    }

    private IEnumerator SpawnNotificationsUIRoutine(List<BaseNotification> baseNotifications)
    {
        // Walks from the last index down to 0 and yields one frame after each entry. For example,
        // a list of 3 spawns indices 2, 1, 0 over three frames, so index 0 ends up as the last
        // child.
        for (int i = baseNotifications.Count - 1; i >= 0; --i)
        {
            BaseNotification baseNotification = baseNotifications[i];
            SpawnNotificationUI(baseNotification);
            yield return null;
        }
    }

    private GameObject AddNotification(BaseNotification baseNotification)
    {
        if (baseNotification == null)
        {
            return null;
        }
        
        var go = SpawnNotificationUI(baseNotification);
        baseNotification.notification.Read = true;
        return go;
    }

    private GameObject SpawnNotificationUI(BaseNotification baseNotification)
    {
        // The factory parents the entry under scrollView. A null result is not tracked and is
        // returned to the caller unchanged.
        GameObject go = NotificationComponentFactory.Instance().CreateNotificationUI(baseNotification, scrollView);
        if (go != null)
        {
            scrollElements.Add(go);
        }

        return go;
    }

    private IEnumerator SnapScrollRect()
    {
        // Needed for end of frame
        yield return UnityUtils.WaitEndOfFrame;
        
        // Waiting for the end of the frame lets the layout take in the newly spawned content
        // before the position is set.
        if (scrollRect != null)
        {
            // In Unity's ScrollRect, a normalized x of 1 is the right edge of the content and a
            // normalized y of 1 is its top.
            scrollRect.normalizedPosition = Vector2.one;
        }
    }

    public void OnDisable()
    {
        // Unsub
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.NetworkEventHandler.NotificationEvents -= OnNotificationEvent;
        }
        
        // Clear scroll view first
        UnityUtils.ClearGameObjectList(scrollElements);
    }

    public override bool BlockInput()
    {
        // This prevents hud taps to be detected while this panel is up
        return true;
    }
}
