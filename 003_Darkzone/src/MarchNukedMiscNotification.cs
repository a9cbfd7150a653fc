/// <summary>
/// Misc notification with the same alliance and coordinate fields as CityNukedMiscNotification, but
/// identifying a march by march_id instead of a city by city_uid; every value is parsed from the
/// notification data in the constructor.
/// </summary>
public class MarchNukedMiscNotification : MiscNotification
{
    public long allianceUid;
    public string allianceName;
    public long marchId;
    public int fromX;
    public int fromY;
    public int targetX;
    public int targetY;

    public MarchNukedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
        : base(notification)
    {
        this.allianceUid = this.ParseLong("alliance_uid");
        this.allianceName = this.ParseString("alliance_name");
        this.marchId = this.ParseLong("march_id");
        this.fromX = this.ParseInt("from_x");
        this.fromY = this.ParseInt("from_y");
        this.targetX = this.ParseInt("target_x");
        this.targetY = this.ParseInt("target_y");
    }
}
