/*
 * A timer that ends an upgrade through UpgradeUtils when it completes. It reports construction,
 * upgrade or research depending on what is being upgraded.
 */
using MeltaTro.Data;

public class UpgradeTimer : GameTimer {
	protected readonly IUpgradeable upgradeable;

	public UpgradeTimer(IUpgradeable upgradeable, long completionTime, long duration, bool allowAllianceHelp) : base(completionTime, duration, allowAllianceHelp) {
		this.upgradeable = upgradeable;
	}
	
	/// <summary>
	/// This overload also passes allowBoosting to the base timer.
	/// </summary>
	public UpgradeTimer(IUpgradeable upgradeable, long completionTime, long duration, bool allowBoosting, bool allowAllianceHelp) : base(completionTime, duration, allowBoosting, allowAllianceHelp) {
		this.upgradeable = upgradeable;
	}

	protected override void OnComplete() {
		UpgradeUtils.EndUpgrade(upgradeable);
	}

	public override TimerType GetTimerType() {
		Structure structure = upgradeable as Structure;
		if (structure != null) {
			// A structure at level 0 is still being built, so its timer counts as Construction;
			// any higher level counts as Upgrade.
			return structure.Level == 0 ? TimerType.Construction : TimerType.Upgrade;
		}

		// Any upgradeable that is not a Structure is treated as research.
		return TimerType.Research;
	}

	public IUpgradeable GetUpgradeable() {
		return upgradeable;
	}
}
