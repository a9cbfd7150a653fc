/// <summary>
/// Misc notification that keeps only the structure_uid value from the notification data.
/// </summary>
public class DroneReadyMiscNotification : MiscNotification {
	public long structureUid;

	public DroneReadyMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.structureUid = this.ParseLong("structure_uid");
	}
}
