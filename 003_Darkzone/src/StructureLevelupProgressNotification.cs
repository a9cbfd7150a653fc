/// <summary>
/// Progress notification recording a structure's subtype, uid and new level, read from the subtype,
/// uid and level fields.
/// </summary>
public class StructureLevelupProgressNotification : ProgressNotification {
	public string structureSubtype;
	public long structureUid;
	public long level;

	public StructureLevelupProgressNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.structureSubtype = this.ParseString("subtype");
		this.structureUid = this.ParseLong("uid");
		this.level = this.ParseLong("level");
	}
}
