using System;

namespace BelsaNex.ClientFramework.Time
{
	/// <summary>
	/// A timer that the TimerManager started or finished.
	/// </summary>
	public class TimerEventArgs : EventArgs
	{
		public readonly ITimer timer;
		public readonly TimerEventType eventType;

		public TimerEventArgs(ITimer timer, TimerEventType eventType)
		{
			this.timer = timer;
			this.eventType = eventType;
		}
	}
}
