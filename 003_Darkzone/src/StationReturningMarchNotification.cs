using BelsaNex.ClientUnity.Data;

/// <summary>
/// Units the player stationed with another player are on their way home.
/// </summary>
public class StationReturningMarchNotification : MarchNotification
{
	public StationReturningMarchNotification(Notification notification) : base(notification)
	{
	}
}
