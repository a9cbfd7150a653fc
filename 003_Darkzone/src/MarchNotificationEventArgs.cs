/*
 * Event arguments wrapping a MarchNotification and an event type. NotificationSource and MarchId
 * are read from the stored notification on each access, so they throw when it is null.
 */
using System;

public class MarchNotificationEventArgs : EventArgs
{
    public MarchNotification notification;

    MarchNotificationEventType eventType;

    /// <summary>
    /// Uses MarchNotificationEventType.Default when the caller gives no event type.
    /// </summary>
    public MarchNotificationEventArgs(MarchNotification notification) : this(notification, MarchNotificationEventType.Default)
    {
    }

    public MarchNotificationEventArgs(MarchNotification notification, MarchNotificationEventType eventType)
    {
        this.notification = notification;
        this.eventType = eventType;
    }

    public NotificationSource NotificationSource
    {
        get { return notification.source; }
    }

    public long MarchId
    {
        get { return notification.marchId; }
    }

    public MarchNotificationEventType EventType
    {
        get { return eventType; }
    }

}
