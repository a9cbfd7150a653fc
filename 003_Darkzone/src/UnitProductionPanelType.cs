/// <summary>
/// The unit production panels: troops, vehicles and walls.
/// </summary>
public enum UnitProductionPanelType
{
	Troops,
	Vehicles,
	Walls
}
