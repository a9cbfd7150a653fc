using BelsaNex.ClientUnity.Data;

/// <summary>
/// The combat report of a rally on a map location.
/// </summary>
public class InteractRallyNPCNotification : InteractAttackNpcMarchNotification
{
	public InteractRallyNPCNotification(Notification notification) : base(notification)
	{
	}
}
