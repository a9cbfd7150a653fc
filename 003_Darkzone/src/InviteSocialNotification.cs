/// <summary>
/// Social notification that also records the responded flag from its data.
/// </summary>
public class InviteSocialNotification : SocialNotification {
	public bool responded;

	public InviteSocialNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.responded = this.ParseBoolean("responded");
	}
}
