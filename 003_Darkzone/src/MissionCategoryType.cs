/// <summary>
/// Splits missions into Daily (0) and Alliance (1).
/// </summary>
public enum MissionCategoryType
{
	Daily,
	Alliance
}
