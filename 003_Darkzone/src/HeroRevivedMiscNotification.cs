/// <summary>
/// Misc notification holding a MarchHero built from hero_* fields and the current player's id and
/// name, plus the xp_lost amount.
/// </summary>
public class HeroRevivedMiscNotification : MiscNotification {
	public MarchHero hero;
	public long xpLost;

	public HeroRevivedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
		this.hero = new MarchHero(this.ParseLong("hero_uid"), this.ParseString("hero_name"), this.ParseLong("hero_xp"), this.ParseInt("hero_icon"), player.UniqueId, player.Name);
		this.xpLost = this.ParseLong("xp_lost");
	}
}
