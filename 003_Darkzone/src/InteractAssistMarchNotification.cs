using BelsaNex.ClientUnity.Data;

/// <summary>
/// The player's units reached the player they were sent to assist.
/// </summary>
public class InteractAssistMarchNotification : MarchNotification
{
	public InteractAssistMarchNotification(Notification notification) : base(notification)
	{
	}
}
