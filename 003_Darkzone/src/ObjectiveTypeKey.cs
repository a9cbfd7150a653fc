/// <summary>
/// Lists the 29 key objectives, with values 0 to 28.
/// </summary>
public enum ObjectiveTypeKey
{
	JoinAnAlliance,
	AllianceHelp,
	UpgradeHarvestOutposts,
	UpgradeStrategicOutposts,
	ObjectivesCompleted,
	DroneMissionsCompleted,
	/// <summary>
	/// The nine rank members take the consecutive values 6 to 14, so rank n sits at n + 5. For
	/// example, Rank3 is 8.
	/// </summary>
	DefeatedLocationsRank1,
	DefeatedLocationsRank2,
	DefeatedLocationsRank3,
	DefeatedLocationsRank4,
	DefeatedLocationsRank5,
	DefeatedLocationsRank6,
	DefeatedLocationsRank7,
	DefeatedLocationsRank8,
	DefeatedLocationsRank9,
	/// <summary>
	/// From GatherFromWorldLocations, which is 15, down to VisitRegionMap at 28, the order is only
	/// the declaration order.
	/// </summary>
	GatherFromWorldLocations,
	BuildMultipleFarms,
	BuildMultipleOilRigs,
	BuildMultipleBlackMarkets,
	BuildMultipleAlloyRefinery,
	BuildMultipleTurrets,
	BuildMultipleSupplyDepot,
	BuildMultipleMedicalBays,
	BuildMultipleBarracks,
	BuildMultipleFactory,
	CaptureSectors,
	PvpVictories,
	UpgradeDropships,
	VisitRegionMap
}
