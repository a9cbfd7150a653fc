/*
 * Pairs a unit with its deaths in combat; it is a survivor while quantity exceeds deaths.
 */
using MeltaTro.Data;

public class CombatDisplayUnit {
	public readonly Unit unit;
	public readonly long deathCount;

	public CombatDisplayUnit(Unit unit, long deathCount) {
		this.unit = unit;
		this.deathCount = deathCount;
	}

	public bool IsSurvivor() {
		return (unit.Quantity - deathCount) > 0;
	}
}
