/// <summary>
/// Misc notification for a revoked title: alliance name and title subtype, and an alliance uid kept
/// nullable via ParseLongAllowNull.
/// </summary>
public class TitleRevokedMiscNotification : MiscNotification {
	public long? allianceUid;
	public string allianceName;
	public string titleSubtype;

	public TitleRevokedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.allianceUid = this.ParseLongAllowNull("alliance_uid");
		this.allianceName = this.ParseString("alliance_name");
		this.titleSubtype = this.ParseString("title_subtype");
	}
}
