/// <summary>
/// The realm rankings; the number is the ranking the server is asked for.
/// </summary>
public enum RealmTopListType
{
	AlliancePower,
	PlayerPower,
	PlayerLocationsDefeated,
	PlayerEnemyUnitsDefeated,
	PlayerEnemyPowerDefeated,
	PlayerCombatWinLossRatio,
	PlayerCombatWins,
	PlayerHuntsDefeated,
	PlayerPlatinumTiers,
	PlayerGathered,
	PlayerGearBought,
	PlayerHeroXpEarned,
	AllianceTerritory
}
