/// <summary>
/// Progress notification for a hero level: reads uid, name, icon and level.
/// </summary>
public class HeroLevelupProgressNotification : ProgressNotification {
	public long heroUid;
	public string heroName;
	public long? heroIcon;
	public long level;

	public HeroLevelupProgressNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.heroUid = this.ParseLong("uid");
		this.heroName = this.ParseString("name");
		this.heroIcon = this.ParseLongAllowNull("icon");
		// A missing icon becomes 0, so heroIcon always has a value after construction.
		if (!this.heroIcon.HasValue)
		{
			this.heroIcon = 0;
		}
		this.level = this.ParseLong("level");
	}
}
