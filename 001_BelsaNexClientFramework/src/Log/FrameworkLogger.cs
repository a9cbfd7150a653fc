/*
 * Routes static logging calls through one shared instance, which filters each call by LogLevel and
 * forwards it to a replaceable ILogger that discards output until SetLogger installs another.
 */
using System;
using System.Diagnostics;

namespace BelsaNex.ClientFramework.Log
{

public class FrameworkLogger {

    private static FrameworkLogger instance;

    public LogLevel LogLevel { get; set; }

    private ILogger logger;

    /// <summary>
    /// Starts with the lowest threshold, so every level passes the filter, but with a discarding
    /// logger, so nothing prints until SetLogger runs.
    /// </summary>
    public FrameworkLogger() {
        logger = new DisabledLogger();
        LogLevel = LogLevel.All;
    }

    public static FrameworkLogger Instance() {
        if (instance == null) instance = new FrameworkLogger();
        return instance;
    }

    public ILogger GetLogger() {
        return logger;
    }

    public void SetLogger(ILogger logger) {
        this.logger = logger;
    }

    /// <summary>
    /// The Conditional attribute removes calls to this method at compile time unless DEBUG is
    /// defined.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Debug(string message) {
        FrameworkLogger instance = FrameworkLogger.Instance();
        // Passes when the threshold is at or below this level: with LogLevel Warning, Debug and
        // Message are dropped while Warning, Error and Exception go through.
        if (instance.LogLevel<=LogLevel.Debug) {
            instance.logger.MessageLog(message);
        }
    }

    public static void Message(string message) {
        FrameworkLogger instance = Instance();
        if (instance.LogLevel<=LogLevel.Message) {
            instance.logger.MessageLog(message);
        }
    }

    public static void Warning(string message) {
        FrameworkLogger instance = Instance();
        if (instance.LogLevel<=LogLevel.Warning) {
            instance.logger.MessageLogWarning(message);
        }
    }

    public static void Error(string message) {
        FrameworkLogger instance = Instance();
        if (instance.LogLevel<=LogLevel.Error) {
            instance.logger.MessageLogError(message);
        }
    }

    public static void Exception(Exception e) {
        FrameworkLogger instance = Instance();
        if (instance.LogLevel<=LogLevel.Exception) {
            instance.logger.MessageLogException(e);
        }
    }
}

}
