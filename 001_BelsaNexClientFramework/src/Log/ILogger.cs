/*
 * The four outputs FrameworkLogger forwards to, one per severity, with exceptions passed whole.
 */
using System;

namespace BelsaNex.ClientFramework.Log
{
public interface ILogger
{
    void MessageLog(string message);
    void MessageLogWarning(string message);
    void MessageLogError(string message);
    void MessageLogException(Exception exception);
}
}
