/*
 * Groups the display units of one tier and answers lookups over them: death count by unit subtype,
 * and whether the tier holds any offense or any defense unit.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;

public class CombatDisplayUnitTier {

	public int tier;
	public List<CombatDisplayUnit> units;

	public CombatDisplayUnitTier(int tier) {
		// CombatPanel.MaxTier is only the initial capacity of the list; more units can still be
		// added.
		this.units = new List<CombatDisplayUnit>(CombatPanel.MaxTier);
		this.tier = tier;
	}

	public void AddUnit(CombatDisplayUnit unit) {
		units.Add(unit);
	}

	public int GetTier() {
		return this.tier;
	}

	/// <summary>
	/// Returns 0 when no unit of that subtype is in this tier, so callers need not check for null.
	/// </summary>
	public long GetDeathCount(string unitSubtype) {
		CombatDisplayUnit displayUnit = GetDisplayUnit(unitSubtype);
		return (displayUnit != null) ? displayUnit.deathCount : 0;
	}

	/// <summary>
	/// The first unit whose subtype matches wins; it returns null if none match.
	/// </summary>
	CombatDisplayUnit GetDisplayUnit(string subtype) {
		for(int i = 0; i < units.Count; i++) {
			CombatDisplayUnit unit = units[i];
			if(unit.unit.Subtype.Equals(subtype)) {
				return unit;
			}
		}
		return null;
	}

	/// <summary>
	/// Each of these two checks stops at the first unit of the kind it looks for; an empty tier
	/// gives false for both.
	/// </summary>
	public bool ContainsOffenses() {
		for(int i = 0; i < units.Count; i++) {
			CombatDisplayUnit unit = units[i];
			if(!unit.unit.IsDefenseUnit()) {
				return true;
			}
		}
		return false;
	}

	public bool ContainsDefenses() {
		for(int i = 0; i < units.Count; i++) {
			CombatDisplayUnit unit = units[i];
			if(unit.unit.IsDefenseUnit()) {
				return true;
			}
		}
		return false;
	}
}
