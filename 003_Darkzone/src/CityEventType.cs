/// <summary>
/// City events are valued 0 to 10. Each alias shares an existing value; for example, Created and
/// Complete both equal OutpostCreated at 0, so switch cases cannot tell them apart.
/// </summary>
public enum CityEventType
{
	OutpostCreated,
	OutpostUpgraded,
	DemolishStart,
	DemolishComplete,
	DestroyedHome,
	DestroyedOutpost,
	Damaged,
	Healed,

	CityPlacedInRealm,
	CityTeleported,
	CityRelocated,
	Relocated = CityRelocated,
	Created = OutpostCreated,
	Complete = OutpostCreated,
	UpdateOutpostPanel = OutpostUpgraded,
	CityDemolish = DemolishComplete,
	CityDemolishedByEnemy = DestroyedOutpost,
}
