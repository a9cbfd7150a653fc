/// <summary>
/// Tells apart the two notification events: a category was read (0), or a notification was added
/// (1).
/// </summary>
public enum NotificationEventType
{
	NotificationCategoryRead,
	NotificationAdded
}
