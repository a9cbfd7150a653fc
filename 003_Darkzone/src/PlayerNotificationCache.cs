/*
 * Keeps one PlayerNotificationCategoryCache per NotificationCategory, all made in the constructor,
 * and routes the player's notification events to them. Attach subscribes OnNotificationEvent
 * through PlayerEvents. A notification added while attached goes to its category's cache. A
 * category-read event sets Read on the current player's matching notifications, or the alliance's
 * for the Alliance category. Detach unsubscribes and clears every category cache, so each reports
 * uninitialised until it is parsed again.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// The player's notifications by category. While attached it keeps the category caches up to date
/// with added notifications, and marks the notifications of a category read when it is read.
/// </summary>
public class PlayerNotificationCache
{
	/// <summary>
	/// Has an entry for every enum value, so the indexer in GetNotificationCache and
	/// OnNotificationEvent finds any defined category.
	/// </summary>
	private readonly Dictionary<NotificationCategory, PlayerNotificationCategoryCache> caches = new Dictionary<NotificationCategory, PlayerNotificationCategoryCache>();

	public PlayerNotificationCache()
	{
		foreach (NotificationCategory category in Enum.GetValues(typeof(NotificationCategory)))
		{
			caches.Add(category, new PlayerNotificationCategoryCache(category));
		}
	}

	public PlayerNotificationCategoryCache GetNotificationCache(NotificationCategory category)
	{
		return caches[category];
	}

	public void Attach()
	{
		PlayerEvents.HandlePlayerEvents(events => { events.NotificationEvent += OnNotificationEvent; });
	}

	public void Detach()
	{
		PlayerEvents.HandlePlayerEvents(events => { events.NotificationEvent -= OnNotificationEvent; });
		foreach (PlayerNotificationCategoryCache cache in caches.Values)
		{
			cache.Clear();
		}
	}

	private void OnNotificationEvent(object sender, EventArgs e)
	{
		NotificationEventArgs args = (NotificationEventArgs)e;
		switch (args.eventType)
		{
			case NotificationEventType.NotificationAdded:
				caches[args.category].AddNotification(args.notification);
				break;
			case NotificationEventType.NotificationCategoryRead:
				MarkRead(args.category);
				break;
		}
	}

	private static void MarkRead(NotificationCategory category)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return;
		}

		// Alliance notifications live on the player's alliance and the rest on the player; with no
		// alliance the list is null and nothing is marked.
		List<Notification> notifications = category == NotificationCategory.Alliance
			? (player.NetworkAlliance != null ? player.NetworkAlliance.notifications : null)
			: player.GetNotifications();
		if (notifications == null)
		{
			return;
		}

		for (int i = 0; i < notifications.Count; i++)
		{
			if (notifications[i].GetCategory() == category)
			{
				notifications[i].Read = true;
			}
		}
	}
}
