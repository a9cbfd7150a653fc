using System;
using BelsaNex.ClientFramework.Log;

/// <summary>
/// The game's logging calls, passed to the framework logger and so to the logger the game set.
/// A message given with arguments is formatted with them.
/// </summary>
public static class LogUtils
{
	public static void Log(object message)
	{
		FrameworkLogger.Message(Convert.ToString(message));
	}

	public static void LogWarning(object message, params object[] args)
	{
		string text = Convert.ToString(message);
		FrameworkLogger.Warning(args.Length > 0 ? string.Format(text, args) : text);
	}

	public static void LogError(object message)
	{
		FrameworkLogger.Error(Convert.ToString(message));
	}

	public static void LogException(Exception exception)
	{
		FrameworkLogger.Exception(exception);
	}
}
