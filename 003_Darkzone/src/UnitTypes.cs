/// <summary>
/// The unit groups. EnumUtils.GetUnitTypesFromSubtype maps a unit subtype to its group.
/// </summary>
public enum UnitTypes
{
	LightInfantry,
	HeavyInfantry,
	SpecializedInfantry,
	GroundVehicle,
	AirVehicle,
	SpecializedVehicle,
	BasicDefense,
	AdvancedDefense,
	ExperimentalDefense,
	AirDefense
}
