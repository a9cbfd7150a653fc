using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// One side of a combat: the troops of each player in it and the hero that led them.
/// </summary>
public class MarchArmy
{
	public List<MarchTroopCombatData> troopData = new List<MarchTroopCombatData>();
	public MarchHero hero;
	public int heroHealth;
	public int heroMaxHealth;

	public MarchHero GetHero()
	{
		return hero;
	}

	public bool IsHeroDead()
	{
		return hero != null && heroHealth <= 0;
	}

	public bool ContainsPlayer(long playerUid)
	{
		return GetByOwner(playerUid) != null;
	}

	public MarchTroopCombatData GetByOwner(long playerUid)
	{
		for (int i = 0; i < troopData.Count; i++)
		{
			if (troopData[i].playerUid == playerUid)
			{
				return troopData[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The power of the units the player lost; 0 for a player not in this army.
	/// </summary>
	public long GetPowerLoss(long playerUid)
	{
		MarchTroopCombatData data = GetByOwner(playerUid);
		return data != null ? data.deadUnits.GetCurrentPower() : 0;
	}

	/// <summary>
	/// The power of all units lost, with a dead hero's power when includeHero is set.
	/// </summary>
	public long GetTotalPowerLoss(bool includeHero)
	{
		long power = 0;
		for (int i = 0; i < troopData.Count; i++)
		{
			power += troopData[i].deadUnits.GetCurrentPower();
		}
		if (includeHero && IsHeroDead())
		{
			power += hero.GetPower();
		}
		return power;
	}

	public long GetDeaths(Unit unit)
	{
		long deaths = 0;
		for (int i = 0; i < troopData.Count; i++)
		{
			deaths += troopData[i].GetDeaths(unit.Subtype);
		}
		return deaths;
	}

	public long GetTotalDeaths()
	{
		return Sum(true);
	}

	public long GetTotalUnits()
	{
		return Sum(false);
	}

	private long Sum(bool dead)
	{
		long total = 0;
		for (int i = 0; i < troopData.Count; i++)
		{
			List<Unit> units = dead ? troopData[i].deadUnits : troopData[i].units;
			for (int u = 0; u < units.Count; u++)
			{
				total += units[u].Quantity;
			}
		}
		return total;
	}
}
