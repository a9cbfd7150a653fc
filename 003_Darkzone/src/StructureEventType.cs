/// <summary>
/// The kinds of change to a structure that StructureEventArgs reports along with it.
/// </summary>
public enum StructureEventType
{
	StructureConstructionStarted,
	StructureConstructionCompleted,
	StructureInit,
	StructureInstantCompleted,
	StructureUpgradeStarted,
	StructureConstructionResumed,
	StructureAdded,
	StructureConstructionFinished,
	StructureCreated
}
