using BelsaNex.ClientUnity.Data;

/// <summary>
/// A hero of the player's coming back from the player who held it captive.
/// </summary>
public class CapturedHeroMarchNotification : MarchNotification
{
	public long captorUid;
	public string captorName;

	public CapturedHeroMarchNotification(Notification notification) : base(notification)
	{
		captorUid = ParseLong("captor_uid");
		captorName = ParseString("captor_name");
	}
}
