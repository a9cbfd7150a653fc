/// <summary>
/// A timer of no job of its own (a buff's or the VIP time's end): its owner listens to
/// TimerCompleted. It shows as TimerType.Other.
/// </summary>
public class GenericTimer : GameTimer {
	public GenericTimer(long completionTime, long duration) : base(completionTime, duration, false, false) {
	}

	public override TimerType GetTimerType() {
		return TimerType.Other;
	}

	protected override void OnComplete() {
	}
}
