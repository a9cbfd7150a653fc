/// <summary>
/// Production lifecycle events: Started 0, Resumed 1, UnitQueued 2, UnitCompleted 3, UnitsProduced
/// 4, Ended 5.
/// </summary>
public enum ProductionEventType
{
	Started,
	Resumed,
	UnitQueued,
	UnitCompleted,
	UnitsProduced,
	Ended,
	/// <summary>
	/// UnitsQueued and Added both equal 2, so all three names stand for one event.
	/// </summary>
	UnitsQueued = UnitQueued,
	Added = UnitQueued
}
