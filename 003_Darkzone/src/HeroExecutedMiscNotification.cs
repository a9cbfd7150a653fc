/// <summary>
/// Misc notification naming the captor by uid and name, plus a MarchHero rebuilt from hero_* fields
/// with the current player's id and name as its last two arguments.
/// </summary>
public class HeroExecutedMiscNotification : MiscNotification {
	public long captorUid;
	public string captorName;
	public MarchHero hero;

	public HeroExecutedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.captorUid = this.ParseLong("captor_uid");
		this.captorName = this.ParseString("captor_name");
		MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
		this.hero = new MarchHero(this.ParseLong("hero_uid"), this.ParseString("hero_name"), this.ParseLong("hero_xp"), this.ParseInt("hero_icon"), player.UniqueId, player.Name);
	}
}
