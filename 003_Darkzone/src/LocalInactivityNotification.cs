using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UTNotifications;

/// <summary>
/// The local reminder a player gets when they have not played for a day. Starting it again replaces
/// the pending one, so only the last start counts.
/// </summary>
public static class LocalInactivityNotification
{
	[Translate("Commander, your base awaits your orders!", false)]
	public const string inactivityPushTitle = "inactivity_push_title";

	[Translate("Your troops are ready. Come back and lead them!", false)]
	public const string inactivityPushMessage = "inactivity_push_message";

	public const int NotificationId = 3;
	public const int InactivitySeconds = 24 * 60 * 60;

	public static void StartInactivityPushes()
	{
		Manager.Instance.CancelNotification(NotificationId);
		Manager.Instance.ScheduleNotification(InactivitySeconds, LanguageContext.GetScriptLanguageEntry(inactivityPushTitle),
			LanguageContext.GetScriptLanguageEntry(inactivityPushMessage), NotificationId, null, LocalNotificationManager.DarkzoneProfile);
	}
}
