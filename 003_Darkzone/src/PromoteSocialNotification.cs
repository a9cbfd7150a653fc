/*
 * Social notification whose new_rank string is converted to an AllianceRank by
 * AllianceRank.Create.
 */
using MeltaTro.Data;

public class PromoteSocialNotification : SocialNotification {
	public AllianceRank newRank;

	public PromoteSocialNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.newRank = AllianceRank.Create(this.ParseString("new_rank"));
	}
}
