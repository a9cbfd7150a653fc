/// <summary>
/// Ranks mission rarity from Easy (0) to Brutal (5). Only the declaration order sets the ranking.
/// </summary>
public enum MissionRarityType
{
	Easy,
	Risky,
	Hazardous,
	Dangerous,
	Punishing,
	Brutal
}
