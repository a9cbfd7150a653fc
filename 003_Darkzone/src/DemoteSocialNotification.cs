/*
 * Social notification whose new_rank string is turned into an AllianceRank through
 * AllianceRank.Create.
 */
using MeltaTro.Data;

public class DemoteSocialNotification : SocialNotification {
	public AllianceRank newRank;

	public DemoteSocialNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.newRank = AllianceRank.Create(this.ParseString("new_rank"));
	}
}
