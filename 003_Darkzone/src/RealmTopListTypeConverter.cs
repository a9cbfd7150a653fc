/*
 * Maps each realm ranking to the key of its language entry. Each constant is a key, and its
 * Translate attribute pairs that key with its display text. GetName switches over the ranking and
 * returns the matching key.
 */
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// The language entry naming each realm ranking.
/// </summary>
public static class RealmTopListTypeConverter
{
	/// <summary>
	/// The constants are public, so other code can use a key directly without going through
	/// GetName.
	/// </summary>
	[Translate("Alliance Power")] public const string alliancePower = "toplist_alliance_power";
	[Translate("Player Power")] public const string playerPower = "toplist_player_power";
	[Translate("Locations Defeated")] public const string playerLocationsDefeated = "toplist_player_locations_defeated";
	[Translate("Enemy Units Defeated")] public const string playerEnemyUnitsDefeated = "toplist_player_enemy_units_defeated";
	[Translate("Enemy Power Defeated")] public const string playerEnemyPowerDefeated = "toplist_player_enemy_power_defeated";
	[Translate("Combat Win/Loss Ratio")] public const string playerCombatWinLossRatio = "toplist_player_combat_win_loss_ratio";
	[Translate("Combat Wins")] public const string playerCombatWins = "toplist_player_combat_wins";
	[Translate("Hunts Defeated")] public const string playerHuntsDefeated = "toplist_player_hunts_defeated";
	[Translate("Platinum Tiers")] public const string playerPlatinumTiers = "toplist_player_platinum_tiers";
	[Translate("Resources Gathered")] public const string playerGathered = "toplist_player_gathered";
	[Translate("Gear Bought")] public const string playerGearBought = "toplist_player_gear_bought";
	[Translate("Hero XP Earned")] public const string playerHeroXpEarned = "toplist_player_hero_xp_earned";
	[Translate("Alliance Territory")] public const string allianceTerritory = "toplist_alliance_territory";

	public static string GetName(RealmTopListType topList)
	{
		// Returns the key constant, not the translated text.
		switch (topList)
		{
			case RealmTopListType.AlliancePower: return alliancePower;
			case RealmTopListType.PlayerPower: return playerPower;
			case RealmTopListType.PlayerLocationsDefeated: return playerLocationsDefeated;
			case RealmTopListType.PlayerEnemyUnitsDefeated: return playerEnemyUnitsDefeated;
			case RealmTopListType.PlayerEnemyPowerDefeated: return playerEnemyPowerDefeated;
			case RealmTopListType.PlayerCombatWinLossRatio: return playerCombatWinLossRatio;
			case RealmTopListType.PlayerCombatWins: return playerCombatWins;
			case RealmTopListType.PlayerHuntsDefeated: return playerHuntsDefeated;
			case RealmTopListType.PlayerPlatinumTiers: return playerPlatinumTiers;
			case RealmTopListType.PlayerGathered: return playerGathered;
			case RealmTopListType.PlayerGearBought: return playerGearBought;
			case RealmTopListType.PlayerHeroXpEarned: return playerHeroXpEarned;
			// The default case covers AllianceTerritory and also any value not listed, such as a
			// cast number beyond the enum. A ranking added to RealmTopListType without a case here
			// is therefore named Alliance Territory.
			default: return allianceTerritory;
		}
	}
}
