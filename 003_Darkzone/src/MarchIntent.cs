/// <summary>
/// Names what a march is sent to do. The values run from AttackScout at 0 up to Hunt at 16.
/// </summary>
public enum MarchIntent
{
	AttackScout,
	AttackMarch,
	AttackPlayerRaid,
	AttackPlayerDestroy,
	AttackPlayerCapture,
	AttackNpc,
	Assist,
	Delivery,
	Gather,
	Contest,
	Transfer,
	Prisoner,
	Build,
	Secure,
	JoinRally,
	Rally,
	Hunt,
	/// <summary>
	/// Origin and RangeExplore share the value 0 with AttackScout, so a check against either name
	/// also matches AttackScout. Enum.ToString may print any of the three names.
	/// </summary>
	Origin = AttackScout,
	RangeExplore = AttackScout,
	/// <summary>
	/// None is -1, so default(MarchIntent) is AttackScout rather than None.
	/// </summary>
	None = -1
}
