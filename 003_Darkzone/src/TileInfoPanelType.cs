/// <summary>
/// The info panels shown for a selected map tile.
/// </summary>
public enum TileInfoPanelType
{
	Resource,
	Alien,
	BlackOps,
	CrashedDropship,
	ResearchStation,
	City,
	Outpost,
	Silo,
	OtherRegion,
	Basic,
	March,
	CovertTestingStation,
	Invader,
	CityTitle,
	Tagged,
	Wonder
}
