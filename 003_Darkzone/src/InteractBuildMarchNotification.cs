using BelsaNex.ClientUnity.Data;

/// <summary>
/// A march built an outpost: the new city and its core structure.
/// </summary>
public class InteractBuildMarchNotification : MarchNotification
{
	public long cityUid;
	public long structureUid;
	public string structureSubtype;

	public InteractBuildMarchNotification(Notification notification) : base(notification)
	{
		cityUid = ParseLong("city_uid");
		structureUid = ParseLong("structure_uid");
		structureSubtype = ParseString("structure_subtype");
	}
}
