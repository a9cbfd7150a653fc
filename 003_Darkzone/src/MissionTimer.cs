/*
 * A timer tied to a mission that reports TimerType.Mission; completing it does nothing here, and
 * GetMission returns the mission it holds.
 */
using MeltaTro.Data;

public class MissionTimer : GameTimer {
	private readonly Mission mission;

	public MissionTimer(long completionTime, long duration, Mission mission) : base(completionTime, duration, false) {
		this.mission = mission;
	}

	public override TimerType GetTimerType() {
		return TimerType.Mission;
	}

	protected override void OnComplete() {
	}

	public Mission GetMission() {
		return mission;
	}
}
