/// <summary>
/// The local (device) notifications the game schedules through UTNotifications: the profile they
/// are shown with.
/// </summary>
public static class LocalNotificationManager
{
	public const string DarkzoneProfile = "darkzone";
}
