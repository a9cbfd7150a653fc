using System;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Utils;
using System.Diagnostics;

namespace BelsaNex.ClientFramework.Net
{
	public static class NetLogger
	{
		
		/// <summary>
		/// One shared setting for every caller; a call is dropped when this value is greater than
		/// that call's level.
		/// </summary>
		public static LogLevel LogLevel = LogLevel.All;
		
		// <summary>
		// Logs a debug message if debugging is enabled.
		// </summary>
		/// <param name="message">
		/// A <see cref="System.String"/> containing a debug message.
		/// </param>
		[Conditional("DEBUG")]
		public static void Debug (string message)
		{
			// Calls to Debug are removed from builds without DEBUG defined, arguments included, so
			// this check only applies in DEBUG builds.
			if (LogLevel > LogLevel.Debug)
				return;
			FrameworkLogger.Debug (message);
		}
		
		// <summary>
		// Logs a message.
		// </summary>
		/// <param name="message">
		/// A <see cref="System.String"/> containing a message to log.
		/// </param>
		public static void Message (string message)
		{
			if (LogLevel > LogLevel.Message)
				return;
			FrameworkLogger.Message (message);
		}
		
		// <summary>
		// Logs a warning.
		// </summary>
		/// <param name="message">
		/// A <see cref="System.String"/> containing a warning to log.
		/// </param>
		public static void Warning (string message)
		{
			if (LogLevel > LogLevel.Warning)
				return;
			FrameworkLogger.Warning (message);
		}
		
		// <summary>
		// Logs a error message.
		// </summary>
		/// <param name="message">
		/// A <see cref="System.String"/> containing an error message to log.
		/// </param>
		public static void Error (string message)
		{
			if (LogLevel > LogLevel.Error)
				return;
			FrameworkLogger.Error (message);
		}
		
		// <summary>
		// Logs a exception.
		// </summary>
		/// <param name="e">
		/// A <see cref="Exception"/> containing an exception to log.
		/// </param>
		public static void Exception (Exception e)
		{
			if (LogLevel > LogLevel.Exception)
				return;
			FrameworkLogger.Exception (e);
		}
		
	}
}
