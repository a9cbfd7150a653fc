using BelsaNex.ClientUnity.Data;

/// <summary>
/// The player's units reached the rally they joined.
/// </summary>
public class InteractJoinRallyNotification : MarchNotification
{
	public InteractJoinRallyNotification(Notification notification) : base(notification)
	{
	}
}
