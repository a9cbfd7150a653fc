using BelsaNex.ClientUnity.Data;

/// <summary>
/// A contest of a territory tile ended its round; remaining is the tile's hold left, in tenths of a
/// percent (1000 is the full hold).
/// </summary>
public class InteractContestMarchNotification : MarchNotification
{
	public long remaining;

	public InteractContestMarchNotification(Notification notification) : base(notification)
	{
		remaining = ParseLong("remaining");
	}
}
