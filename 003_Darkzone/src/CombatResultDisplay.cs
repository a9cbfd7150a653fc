/*
 * Turns a CombatResult into display armies for the attacker and the defender. For each side, units
 * from all troop entries are merged by subtype into one list. That list is split into tiers 0
 * through CombatPanel.MaxTier, and each unit is paired with its death count from the march army.
 * SetDisplay clears both armies first, so the same object can be refilled from a new result.
 */
using System.Collections.Generic;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class CombatResultDisplay {
	public CombatDisplayArmy attacker;
	public CombatDisplayArmy defender;

	public CombatResultDisplay(CombatResult result) {
		attacker = new CombatDisplayArmy();
		defender = new CombatDisplayArmy();
		SetDisplay(result);
	}

	void Clear() {
		attacker.Clear();
		defender.Clear();
	}

	public void SetDisplay(CombatResult result) {
		Clear();
		GenerateArmy(attacker, result.attacker);
		GenerateArmy(defender, result.defender);
	}

	void GenerateArmy(CombatDisplayArmy displayArmy, MarchArmy army) {

		// Merge all troops into a single unit list.
		List<Unit> units = MergeUnits(army);

		// The bound is inclusive, so tiers 0 to MaxTier are built; a unit whose Tier falls outside
		// that range never appears in the display. Empty tiers get no bucket.
		for(int tierIndex = 0; tierIndex <= CombatPanel.MaxTier; tierIndex++) {
			List<Unit> tierUnits = GetUnitsByTier(units, tierIndex);
			if(tierUnits == null || tierUnits.Count == 0) {
				continue;
			}
			CombatDisplayUnitTier currentTier = new CombatDisplayUnitTier(tierIndex);
			displayArmy.AddTier(currentTier);
			for(int i = 0; i < tierUnits.Count; i++) {
				Unit unit = tierUnits[i];
				// Deaths are looked up with the merged unit, which holds the combined quantity
				// across all troop entries.
				currentTier.AddUnit(new CombatDisplayUnit(unit, army.GetDeaths(unit)));
			}
		}
	}

	List<Unit> GetUnitsByTier(List<Unit> units, int tier) {
		List<Unit> tierUnits = new List<Unit>();
		for(int i = 0; i < units.Count; i++) {
			Unit unit = units[i];
			if(unit.Tier == tier) {
				tierUnits.Add(unit);
			}
		}
		return tierUnits;
	}

	/// <summary>
	/// Example: two troop entries each holding 50 units of one subtype yield a single unit of 100.
	/// Quantities accumulate on the units returned by Unit.Create, which are the only ones held in
	/// this list, so the troop entries' own units are not changed.
	/// </summary>
	List<Unit> MergeUnits(MarchArmy army) {
		List<Unit> units = new List<Unit>();
		List<MarchTroopCombatData> troops = army.troopData;
		for(int troopsIndex = 0; troopsIndex < troops.Count; troopsIndex++) {
			MarchTroopCombatData troopData = troops[troopsIndex];
			List<Unit> unitsData = troopData.units;
			for(int unitsIndex = 0; unitsIndex < unitsData.Count; unitsIndex++) {
				Unit unit = unitsData[unitsIndex];
				Unit mergeUnit = units.Get(unit.Subtype);
				if(mergeUnit == null) {
					units.Add(Unit.Create(unit.Subtype, -1, unit.Quantity));
				} else {
					 mergeUnit.Quantity += unit.Quantity;
				}
			}
		}
		return units;
	}

	public CombatDisplayArmy GetArmy(bool isAttacker) {
		return (isAttacker ? attacker : defender);
	}
}
