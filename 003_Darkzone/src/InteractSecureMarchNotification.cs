using BelsaNex.ClientUnity.Data;

/// <summary>
/// A march tried to secure a location; victory tells whether it did.
/// </summary>
public class InteractSecureMarchNotification : MarchNotification
{
	public bool victory;

	public InteractSecureMarchNotification(Notification notification) : base(notification)
	{
		victory = ParseBoolean("victory");
	}
}
