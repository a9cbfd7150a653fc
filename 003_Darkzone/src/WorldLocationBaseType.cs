/// <summary>
/// The kinds of location on the world map.
/// </summary>
public enum WorldLocationBaseType
{
	Farm,
	AlloyMine,
	AbandonedWarehouse,
	OilField,
	ShardSector,
	NeutroniumMeteor,
	NeutroniumVein,
	MissileSilo,
	Aliens,
	BlackOpsSector,
	CrashedDropship,
	CovertTestingStation,
	Invader,
	ResearchStation
}
