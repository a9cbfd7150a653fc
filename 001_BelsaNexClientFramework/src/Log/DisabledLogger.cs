/*
 * Implements ILogger with empty methods, so every message, warning, error and exception passed to
 * it is discarded.
 */
using System;

namespace BelsaNex.ClientFramework.Log
{
public class DisabledLogger : ILogger
{
    public void MessageLog(string message)
    {
    }

    public void MessageLogError(string message)
    {

    }

    public void MessageLogException(Exception exception)
    {

    }

    public void MessageLogWarning(string message)
    {

    }
}
}
