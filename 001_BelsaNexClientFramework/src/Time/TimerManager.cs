using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Time
{
	/// <summary>
	/// Keeps the server's clock and the running game timers. The server time is the local clock
	/// moved by the offset of the last SetServerTime. OnTick, called from the main loop, completes
	/// the timers that are due, then raises TickDelegate once per new second and MidnightEvent when
	/// the server's (UTC) day changes.
	/// </summary>
	public class TimerManager
	{
		private static readonly TimerManager instance = new TimerManager();

		/// <summary>
		/// Sender is the TimerManager, arguments a TimerEventArgs; raised through MessageQueue.
		/// </summary>
		public event EventHandler TimerEvent;
		public event Action TickDelegate;
		public event EventHandler MidnightEvent;

		private readonly List<ITimer> timers = new List<ITimer>();
		private long offsetMilliSeconds;
		private bool hasTime;
		private long lastTickSecond = -1;

		public static TimerManager Instance()
		{
			return instance;
		}

		public static long GetServerTimeSeconds()
		{
			return GetServerTimeMilliSeconds() / 1000L;
		}

		public static long GetServerTimeMilliSeconds()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + instance.offsetMilliSeconds;
		}

		public static void AddTimer(ITimer timer)
		{
			if (timer == null)
				return;
			lock (instance.timers)
			{
				if (instance.timers.Contains(timer))
					return;
				instance.timers.Add(timer);
			}
			instance.FireTimerEvent(timer, TimerEventType.Started);
		}

		public static void RemoveTimer(ITimer timer)
		{
			bool removed;
			lock (instance.timers)
			{
				removed = timer != null && instance.timers.Remove(timer);
			}
			if (removed)
				instance.FireTimerEvent(timer, TimerEventType.Finished);
		}

		/// <summary>
		/// Sets the server's current time in Unix seconds.
		/// </summary>
		public void SetServerTime(long serverTimeSeconds)
		{
			offsetMilliSeconds = serverTimeSeconds * 1000L - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			hasTime = true;
		}

		public bool HasTime()
		{
			return hasTime;
		}

		/// <summary>
		/// The server time in Unix seconds.
		/// </summary>
		public long GetTime()
		{
			return GetServerTimeSeconds();
		}

		public ITimer[] GetTimers()
		{
			lock (timers)
			{
				return timers.ToArray();
			}
		}

		public void OnTick()
		{
			long now = GetServerTimeSeconds();
			ITimer[] current = GetTimers();
			for (int i = 0; i < current.Length; i++)
			{
				ITimer timer = current[i];
				if (!timer.IsCompleted())
					timer.CheckComplete(now);
				if (timer.IsCompleted())
					RemoveTimer(timer);
			}
			if (now == lastTickSecond)
				return;
			bool midnight = lastTickSecond >= 0 && now / 86400L != lastTickSecond / 86400L;
			lastTickSecond = now;
			if (TickDelegate != null)
				TickDelegate();
			if (midnight && MidnightEvent != null)
				MidnightEvent(this, EventArgs.Empty);
		}

		private void FireTimerEvent(ITimer timer, TimerEventType eventType)
		{
			MessageQueue.Invoke(TimerEvent, this, new TimerEventArgs(timer, eventType));
		}
	}
}
