/*
 * Timer add and remove events; Started and Finished share their values.
 */
namespace BelsaNex.ClientFramework.Time {
	public enum TimerEventType : int {
        TimerAdded, TimerRemoved,
        Started = TimerAdded, Finished = TimerRemoved
	}
}
