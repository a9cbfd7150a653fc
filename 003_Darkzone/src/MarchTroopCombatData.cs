using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// One player's part of an army in a combat: the units that fought and those that died.
/// </summary>
public class MarchTroopCombatData
{
	public long playerUid;
	public string playerName;
	public List<Unit> units;
	public List<Unit> deadUnits;

	public MarchTroopCombatData(long playerUid)
	{
		this.playerUid = playerUid;
		units = new List<Unit>();
		deadUnits = new List<Unit>();
	}

	public long GetDeaths(string unitSubtype)
	{
		long deaths = 0;
		for (int i = 0; i < deadUnits.Count; i++)
		{
			if (deadUnits[i].Subtype == unitSubtype)
			{
				deaths += deadUnits[i].Quantity;
			}
		}
		return deaths;
	}

	/// <summary>
	/// One unit a subtype, quantities summed; the units of the list are left as they are.
	/// </summary>
	public List<Unit> GetMergedUnits()
	{
		List<Unit> merged = new List<Unit>();
		for (int i = 0; i < units.Count; i++)
		{
			Unit unit = units[i];
			Unit mergeUnit = merged.Get(unit.Subtype);
			if (mergeUnit == null)
			{
				merged.Add(Unit.Create(unit.Subtype, playerUid, unit.Quantity));
			}
			else
			{
				mergeUnit.Quantity += unit.Quantity;
			}
		}
		return merged;
	}
}
