/// <summary>
/// Misc notification keeping a structure uid and drone mission category.
/// </summary>
public class DroneReturnedMiscNotification : MiscNotification {
	public long structureUid;
	public DroneMissionCategoryType droneMissionCategoryType;

	public DroneReturnedMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.structureUid = this.ParseLong("structure_uid");
		string missionSubtype = this.ParseString("mission_subtype");
		char splitChar = '_';
		// Only the part before the first underscore is used: "a_b" gives "a", and text with no
		// underscore is used whole.
		string[] split = missionSubtype.Split(splitChar);
		this.droneMissionCategoryType = EnumUtils.GetDroneMissionCategoryType(split[0]);
	}
}
