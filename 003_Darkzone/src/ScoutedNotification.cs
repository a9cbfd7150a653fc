using BelsaNex.ClientUnity.Data;

/// <summary>
/// Told to a player whose city or deployment another player is scouting.
/// </summary>
public class ScoutedNotification : MarchNotification
{
	public ScoutedNotification(Notification notification) : base(notification)
	{
	}
}
