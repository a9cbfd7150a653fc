/// <summary>
/// One of the player's cities or outposts was demolished: its uid, subtype, core structure and
/// position.
/// </summary>
public class CityDemolishedMiscNotification : MiscNotification {
	public long uid;
	public string subtype;
	public string coreStructureSubtype;
	public int x;
	public int y;

	public CityDemolishedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.uid = this.ParseLong("city_uid");
		this.subtype = this.ParseString("city_subtype");
		this.coreStructureSubtype = this.ParseString("city_core_subtype");
		this.x = this.ParseInt("city_x");
		this.y = this.ParseInt("city_y");
	}
}
