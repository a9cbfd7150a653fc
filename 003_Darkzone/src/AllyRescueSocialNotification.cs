/// <summary>
/// Social notification holding a MarchHero built from the hero_* data fields, passing the current
/// player's id and name as the final two constructor arguments.
/// </summary>
public class AllyRescueSocialNotification : SocialNotification {
	public MarchHero hero;

	public AllyRescueSocialNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
		this.hero = new MarchHero(this.ParseLong("hero_uid"), this.ParseString("hero_name"), this.ParseLong("hero_xp"), this.ParseInt("hero_icon"), player.UniqueId, player.Name);
	}
}
