using BelsaNex.ClientUnity.Data;

/// <summary>
/// The player's delivery reached the player it was sent to.
/// </summary>
public class InteractDeliveryMarchNotification : MarchNotification
{
	public InteractDeliveryMarchNotification(Notification notification) : base(notification)
	{
	}
}
