/// <summary>
/// Misc notification for a granted title, holding the alliance uid and name and the title subtype
/// from the notification data.
/// </summary>
public class TitleGrantedMiscNotification : MiscNotification {
	public long allianceUid;
	public string allianceName;
	public string titleSubtype;

	public TitleGrantedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.allianceUid = this.ParseLong("alliance_uid");
		this.allianceName = this.ParseString("alliance_name");
		this.titleSubtype = this.ParseString("title_subtype");
	}
}
