/*
 * A production timer tied to a queue and a unit: it sorts itself into a timer category and, on
 * completion, produces all of the queue's units.
 */
using MeltaTro.Data;

public class TroopTimer : GameTimer {
	public readonly ProductionQueue queue;
	public readonly Unit unit;

	public TroopTimer(ProductionQueue queue, Unit unit, long completionTime, long duration, bool allowAllianceHelp) : base(completionTime, duration, allowAllianceHelp) {
		this.queue = queue;
		this.unit = unit;
	}

	public override TimerType GetTimerType() {
		// Hospital queues count as healing whatever the unit is, so this check runs first.
		if (queue.IsHospital()) {
			return TimerType.Healing;
		}

		UnitType unitType = unit.UnitType;
		// The subtype comparison is exact and case-sensitive.
		if (unitType.Subtype.Equals("vehicle") || unitType.Subtype.Equals("air")) {
			return TimerType.TrainingVehicle;
		}
		
		if (unit.IsDefenseUnit()) {
			return TimerType.TrainingDefences;
		}

		return TimerType.TrainingTroops;
	}

	protected override void OnComplete() {
		Player player = Player.GetCurrentPlayer();
		// Without a current player, completion does nothing.
		if (player == null) {
			return;
		}

		queue.ProduceAll();
	}

	public ProductionQueue GetQueue() {
		return queue;
	}
}
