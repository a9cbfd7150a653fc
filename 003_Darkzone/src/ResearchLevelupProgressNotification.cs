/// <summary>
/// Progress notification recording which research subtype reached which level, read from the
/// subtype and level fields.
/// </summary>
public class ResearchLevelupProgressNotification : ProgressNotification {
	public string researchSubtype;
	public long level;

	public ResearchLevelupProgressNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.researchSubtype = this.ParseString("subtype");
		this.level = this.ParseLong("level");
	}
}
