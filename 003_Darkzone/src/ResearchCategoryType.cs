/// <summary>
/// The research trees. EnumUtils maps each to its server category subtype.
/// </summary>
public enum ResearchCategoryType
{
	Offensive,
	Defensive,
	Operations,
	Drone,
	Special,
	Specialized
}
