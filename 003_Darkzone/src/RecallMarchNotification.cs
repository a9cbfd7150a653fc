using BelsaNex.ClientUnity.Data;

/// <summary>
/// A march was recalled and is on its way home.
/// </summary>
public class RecallMarchNotification : MarchNotification
{
	public RecallMarchNotification(Notification notification) : base(notification)
	{
	}
}
