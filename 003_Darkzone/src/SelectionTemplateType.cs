/// <summary>
/// The selection outlines for a structure by its footprint.
/// </summary>
public enum SelectionTemplateType
{
	HQ,
	Small,
	Medium,
	Turret,
	Wall,
	Airstrip,
	Network,
	Shelter,
	HeroArmory
}
