using BelsaNex.ClientUnity.Data;

/// <summary>
/// An alliance member's units joined the player's rally, sent from the member's city originUid.
/// </summary>
public class ReceivedJoinRallyNotification : MarchNotification
{
	public long originUid;

	public ReceivedJoinRallyNotification(Notification notification) : base(notification)
	{
		originUid = ParseLong("origin_uid");
	}
}
