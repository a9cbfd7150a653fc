/// <summary>
/// Progress notification that keeps only the level field from the notification data.
/// </summary>
public class VipLevelupProgressNotification : ProgressNotification {
	public long level;

	public VipLevelupProgressNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.level = this.ParseLong("level");
	}
}
