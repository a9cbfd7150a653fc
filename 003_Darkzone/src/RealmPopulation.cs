/// <summary>
/// Realm population from Low (0) to VeryHigh (3). Only the declaration order sets the ranking.
/// </summary>
public enum RealmPopulation
{
	Low,
	Medium,
	High,
	VeryHigh
}
