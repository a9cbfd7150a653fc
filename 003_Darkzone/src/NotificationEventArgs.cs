/*
 * Outside subclasses, the constructor is protected, so these args come from two factory methods.
 * One marks a whole category as read and has no notification. The other reports a newly added
 * notification and takes its category from the notification itself.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Notifications;

public class NotificationEventArgs : EventArgs
{

	public readonly NotificationEventType eventType;
	public readonly Notification notification;
	public readonly NotificationCategory category;

	protected NotificationEventArgs(NotificationEventType eventType, Notification notification, NotificationCategory category)
	{
		this.eventType = eventType;
		this.notification = notification;
		this.category = category;
	}

	public static NotificationEventArgs CreateNotificationCategoryRead(NotificationCategory category)
	{
		// notification is null for this kind, so handlers should check eventType before reading
		// it.
		return new NotificationEventArgs(NotificationEventType.NotificationCategoryRead, null, category);
	}
	
	public static NotificationEventArgs CreateNotificationAdded(Notification notification)
	{
		// Calls GetCategory on the argument, so notification must not be null here.
		return new NotificationEventArgs(NotificationEventType.NotificationAdded, notification, notification.GetCategory());
	}
}
