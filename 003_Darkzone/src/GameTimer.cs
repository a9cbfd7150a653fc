using System;
using BelsaNex.ClientFramework.Time;

/// <summary>
/// A running game timer in server seconds. It is handed to the TimerManager when made, which
/// completes it once the server time reaches its completion time; completing runs OnComplete and
/// raises TimerCompleted once.
/// </summary>
public abstract class GameTimer : ITimer {
	public event EventHandler TimerCompleted;

	private long completionTime;
	private long duration;
	private readonly bool allowBoosting;
	private bool allowAllianceHelp;
	private bool completed;

	protected GameTimer(long completionTime, long duration, bool allowAllianceHelp) : this(completionTime, duration, true, allowAllianceHelp) {
	}

	protected GameTimer(long completionTime, long duration, bool allowBoosting, bool allowAllianceHelp) {
		this.completionTime = completionTime;
		this.duration = duration;
		this.allowBoosting = allowBoosting;
		this.allowAllianceHelp = allowAllianceHelp;
		TimerManager.AddTimer(this);
	}

	public abstract TimerType GetTimerType();

	protected abstract void OnComplete();

	/// <summary>
	/// The IBoost whose job this timer times, or null for a timer of no boostable job.
	/// </summary>
	public static IBoost GetBoostable(ITimer timer) {
		UpgradeTimer upgradeTimer = timer as UpgradeTimer;
		if (upgradeTimer != null) {
			return upgradeTimer.GetUpgradeable() as IBoost;
		}
		TroopTimer troopTimer = timer as TroopTimer;
		if (troopTimer != null) {
			return troopTimer.GetQueue();
		}
		MissionTimer missionTimer = timer as MissionTimer;
		return missionTimer != null ? missionTimer.GetMission() : null;
	}

	public long GetCompletionTime() {
		return completionTime;
	}

	public long GetDuration() {
		return duration;
	}

	/// <summary>
	/// Seconds left, never below zero.
	/// </summary>
	public long GetTimeRemaining() {
		return Math.Max(0L, completionTime - TimerManager.GetServerTimeSeconds());
	}

	/// <summary>
	/// Moves the timer to a new completion time and duration; a completed timer runs again.
	/// </summary>
	public void Adjust(long completionTime, long duration) {
		this.completionTime = completionTime;
		this.duration = duration;
		if (completed) {
			completed = false;
			TimerManager.AddTimer(this);
		}
	}

	public void Boost(long seconds) {
		completionTime -= seconds;
		CheckComplete(TimerManager.GetServerTimeSeconds());
	}

	public void Complete() {
		if (completed) {
			return;
		}
		completed = true;
		TimerManager.RemoveTimer(this);
		OnComplete();
		if (TimerCompleted != null) {
			TimerCompleted(this, EventArgs.Empty);
		}
	}

	public void CheckComplete(long serverTimeSeconds) {
		if (!completed && serverTimeSeconds >= completionTime) {
			Complete();
		}
	}

	/// <summary>
	/// Help is asked once for a timer.
	/// </summary>
	public void RequestAllianceHelp() {
		allowAllianceHelp = false;
	}

	public bool IsBoostingAllowed() {
		return allowBoosting;
	}

	public bool IsAllianceHelpAllowed() {
		return allowAllianceHelp;
	}

	public bool IsCompleted() {
		return completed;
	}
}
