using BelsaNex.ClientUnity.Data;

/// <summary>
/// A march has begun its work at its destination, from stageStartTime to stageCompleteTime.
/// </summary>
public class MarchInteractingNotification : MarchNotification
{
	public long stageStartTime;
	public long stageCompleteTime;

	public MarchInteractingNotification(Notification notification) : base(notification)
	{
		stageStartTime = ParseLong("stage_start_ts");
		stageCompleteTime = ParseLong("stage_complete_ts");
	}
}
