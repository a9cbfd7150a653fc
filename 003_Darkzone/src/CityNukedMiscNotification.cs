/// <summary>
/// Misc notification carrying an alliance's uid and name, a city uid, and source and target map
/// coordinates, each parsed from the notification data under its own key in the constructor.
/// </summary>
public class CityNukedMiscNotification : MiscNotification {
	public long allianceUid;
	public string allianceName;
	public long cityUid;
	public int fromX;
	public int fromY;
	public int targetX;
	public int targetY;

	public CityNukedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.allianceUid = this.ParseLong("alliance_uid");
		this.allianceName = this.ParseString("alliance_name");
		this.cityUid = this.ParseLong("city_uid");
		this.fromX = this.ParseInt("from_x");
		this.fromY = this.ParseInt("from_y");
		this.targetX = this.ParseInt("target_x");
		this.targetY = this.ParseInt("target_y");
	}
}
