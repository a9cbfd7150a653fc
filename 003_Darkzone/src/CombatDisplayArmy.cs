/*
 * Holds one side's units grouped into tier buckets; GetTier scans them in order and returns the
 * first bucket with a matching tier, or null.
 */
using System.Collections.Generic;

public class CombatDisplayArmy {
	public List<CombatDisplayUnitTier> tiers;

	public CombatDisplayArmy() {
		tiers = new List<CombatDisplayUnitTier>();
	}

	public void Clear() {
		tiers.Clear();
	}

	public void AddTier(CombatDisplayUnitTier tier) {
		tiers.Add(tier);
	}

	public CombatDisplayUnitTier GetTier(int tier) {
		for(int i = 0; i < tiers.Count; i++) {
			CombatDisplayUnitTier unitTier = tiers[i];
			if(unitTier.GetTier() == tier) {
				return unitTier;
			}
		}
		return null;
	}
}
