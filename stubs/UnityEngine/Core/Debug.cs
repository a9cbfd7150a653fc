// Part of the stand-in for the Unity engine: the log, written to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_Lock = new object();

		// Log to standard output; warnings, errors and exceptions to standard error
		static void Write(string level, object message, Object context)
		{
			lock (s_Lock)
				(level == "Log" ? Console.Out : Console.Error).WriteLine("[" + level + "] " + (message ?? "Null") + (context is null ? "" : " (" + context.name + ")"));
		}

		public static void Log(object message) => Write("Log", message, null);
		public static void Log(object message, Object context) => Write("Log", message, context);
		public static void LogWarning(object message) => Write("Warning", message, null);
		public static void LogWarning(object message, Object context) => Write("Warning", message, context);
		public static void LogError(object message) => Write("Error", message, null);
		public static void LogError(object message, Object context) => Write("Error", message, context);
		public static void LogException(Exception exception) => Write("Exception", exception, null);
		public static void LogException(Exception exception, Object context) => Write("Exception", exception, context);
	}
}
