/*
 * Extension methods on IUpgradeable that pass cost checks, requirement checks and cost deduction
 * on to UpgradeUtils. Overloads that leave out the player, home city or level fill them in from
 * Player.GetCurrentPlayer, player.GetHome or upgradeable.GetNextLevel. The parameterless forms
 * return false when there is no current player.
 */
using System;

using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

using System.Collections.Generic;

public static class UpgradeExtensions
{
    public static bool ValidateCosts(this IUpgradeable upgradeable, Player player, IUpgradeLevel level, bool playSounds = false)
    {
		return UpgradeUtils.ValidateCosts(player, level, playSounds);
    }

    /// <summary>
    /// Checks the costs of the upgradeable's next level, cast to IUpgradeLevel; a next level of
    /// another type makes the cast throw.
    /// </summary>
    public static bool ValidateCosts(this IUpgradeable upgradeable, Player player, bool playSounds)
    {
		return UpgradeUtils.ValidateCosts(player, (IUpgradeLevel)upgradeable.GetNextLevel(), playSounds);
    }

    /// <summary>
    /// With no current player this returns false without calling UpgradeUtils; otherwise the
    /// upgradeable itself is passed on.
    /// </summary>
    public static bool ValidateCosts(this IUpgradeable upgradeable, bool playSounds)
    {
		Player player = Player.GetCurrentPlayer();

		if(player == null) {
			return false;
		}

		return UpgradeUtils.ValidateCosts(player, upgradeable, playSounds);
    }

    /// <summary>
    /// The player passed to UpgradeUtils always comes from Player.GetCurrentPlayer.
    /// </summary>
    public static bool ValidateRequirements(this IUpgradeable upgradeable, City city, IUpgradeLevel level)
    {
        return UpgradeUtils.ValidateRequirements(Player.GetCurrentPlayer(), city, level);
	}

    public static bool ValidateRequirements(this IUpgradeable upgradeable, Player player, City city)
    {
        return UpgradeUtils.ValidateRequirements(Player.GetCurrentPlayer(), city, (IUpgradeLevel)upgradeable.GetNextLevel());
    }

    /// <summary>
    /// Returns false when there is no current player or that player has no home city; otherwise it
    /// checks against the home city.
    /// </summary>
    public static bool ValidateRequirements(this IUpgradeable upgradeable)
    {
		Player player = Player.GetCurrentPlayer();

		if(player == null) {
			return false;
		}

		City home = player.GetHome();

		if(home == null) {
			return false;
		}

		return UpgradeUtils.ValidateRequirements(player, home, upgradeable);
    }

    public static void TakeCosts(this IUpgradeable upgradeable, Player player, IUpgradeLevel level)
    {
		UpgradeUtils.DeductCosts(player, level.GetUpgradeCosts(), 1L);
    }

    public static void TakeCosts(this IUpgradeable upgradeable, Player player)
    {
        IUpgradeLevel level = (IUpgradeLevel)upgradeable.GetNextLevel();
		UpgradeUtils.DeductCosts (player, level.GetUpgradeCosts (), 1L);
    }

    /// <summary>
    /// Uses the current player and the upgradeable's next level, with the same call as TakeCosts.
    /// </summary>
    public static void DeductCosts(this IUpgradeable upgradeable)
    {
        Player player = Player.GetCurrentPlayer();
        IUpgradeLevel level = (IUpgradeLevel)upgradeable.GetNextLevel();
		UpgradeUtils.DeductCosts(player, level.GetUpgradeCosts(), 1L);
    }

	/// <summary>
	/// Calls searchResult once for each container whose GetStat(subtype) is not null, in list
	/// order; an empty list makes no calls.
	/// </summary>
	public static void FindStats<T>(this List<T> statContainers, SearchResult<Stat> searchResult, string subtype) where T : IStatContainer {
		for (int i = statContainers.Count, j = 0; j < i; j++) {
			T container = statContainers [j];

			Stat foundStat = container.GetStat(subtype);

			if(foundStat != null) {
				searchResult(foundStat);
			}
		}
	}
}
