namespace MeltaTro.Data
{
	/// <summary>
	/// The kinds of structure a city holds. EnumUtils maps each to its server subtype.
	/// </summary>
	public enum StructureType
	{
		Headquarters,
		OilRig,
		HydroponicFarm,
		AlloyRefinery,
		BlackMarket,
		SupplyDepot,
		Barracks,
		CommandPost,
		SatelliteUplink,
		MedicalBay,
		Factory,
		GlobalNetwork,
		Containment,
		ResearchLab,
		Engineering,
		SecurityStation,
		Wall,
		Turret,
		Airstrip,
		StrategicOutpost,
		HarvestOutpost,
		SituationRoom,
		Shelter,
		ShardCondenser,
		HeroArmory,
		UnitedNationsHQ,
		Headquarter = Headquarters
	}
}
