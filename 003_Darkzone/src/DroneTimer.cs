/// <summary>
/// A drone's mission or its recharge cooldown.
/// </summary>
public class DroneTimer : GameTimer {
	public DroneTimer(long completionTime, long duration, DroneTimerType droneTimerType) : base(completionTime, duration, false, false) {
	}

	public override TimerType GetTimerType() {
		return TimerType.Drone;
	}

	protected override void OnComplete() {
	}
}
