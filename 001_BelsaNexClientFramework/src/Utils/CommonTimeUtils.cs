using System;
using BelsaNex.ClientFramework.Time;

namespace BelsaNex.ClientFramework.Utils
{
	/// <summary>
	/// Day boundaries are the server's midnights in UTC, as Unix seconds.
	/// </summary>
	public static class CommonTimeUtils
	{
		public const long MinuteSeconds = 60L;
		public const long HourSeconds = 60L * MinuteSeconds;
		public const long DaySeconds = 24L * HourSeconds;

		public static DateTimeOffset FromUnixTimeSeconds(long seconds)
		{
			return DateTimeOffset.FromUnixTimeSeconds(seconds);
		}

		/// <summary>
		/// The coming midnight: the end of the server's current day.
		/// </summary>
		public static long GetMidnight()
		{
			long now = TimerManager.GetServerTimeSeconds();
			return now - now % DaySeconds + DaySeconds;
		}

		public static long GetMidnightYesterday()
		{
			return GetMidnight() - DaySeconds;
		}

		public static long GetTwoMidnightsAgo()
		{
			return GetMidnight() - 2L * DaySeconds;
		}
	}
}
