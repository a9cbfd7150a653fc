/// <summary>
/// Rally lifecycle events from Created (0) to CacheUpdated (6).
/// </summary>
public enum RallyEventType
{
	Created,
	Started,
	UnitsContributed,
	InteractCombat,
	Cancelled,
	Completed,
	CacheUpdated
}
