/// <summary>
/// Kinds of world-map change, from city spawns and moves to update triggers.
/// </summary>
public enum WorldMapEventType
{
	SpawnDestroyedCity,
	RemoveLocation,
	MoveCity,
	DestroyedCity,
	TriggerTerritoryUpdate,
	TriggerWorldUpdate
}
