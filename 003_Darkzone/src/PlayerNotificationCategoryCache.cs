using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// The typed notifications of one category, parsed once on request and kept up to date as
/// notifications are added. NotificationParseEvent is raised through the message queue after a
/// parse, so a listener added right after the request still hears it.
/// </summary>
public class PlayerNotificationCategoryCache
{
	public event EventHandler NotificationParseEvent;

	private readonly NotificationCategory category;
	private List<BaseNotification> baseNotifications;

	public PlayerNotificationCategoryCache(NotificationCategory category)
	{
		this.category = category;
	}

	public NotificationCategory GetCategory()
	{
		return category;
	}

	public bool IsInitialised()
	{
		return baseNotifications != null;
	}

	/// <summary>
	/// Oldest first, as the notifications came; null until parsed.
	/// </summary>
	public List<BaseNotification> GetBaseNotifications()
	{
		return baseNotifications;
	}

	/// <summary>
	/// Parses the notifications of this category from the list; one that fails to parse is logged
	/// and left out.
	/// </summary>
	public void ParseNotificationsAsync(List<Notification> notifications)
	{
		List<BaseNotification> parsed = new List<BaseNotification>();
		if (notifications != null)
		{
			for (int i = 0; i < notifications.Count; i++)
			{
				if (notifications[i].GetCategory() == category)
				{
					Add(parsed, notifications[i]);
				}
			}
		}
		baseNotifications = parsed;
		MessageQueue.Invoke(OnParsed, this);
	}

	public void AddNotification(Notification notification)
	{
		if (baseNotifications != null)
		{
			Add(baseNotifications, notification);
		}
	}

	public void Clear()
	{
		baseNotifications = null;
	}

	private static void Add(List<BaseNotification> list, Notification notification)
	{
		try
		{
			list.Add(BaseNotification.Create(notification));
		}
		catch (Exception e)
		{
			LogUtils.LogException(e);
		}
	}

	private void OnParsed(object sender, EventArgs e)
	{
		if (NotificationParseEvent != null)
		{
			NotificationParseEvent(this, EventArgs.Empty);
		}
	}
}
