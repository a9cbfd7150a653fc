/*
 * Implements ILogger by printing each message to standard output; warnings print unmarked like
 * plain messages, while errors and exceptions get a prefix, and exceptions show only their
 * Message.
 */
using System;

namespace BelsaNex.ClientFramework.Log
{
public class ConsoleLogger : ILogger
{
    public ConsoleLogger() {
        
    }

    public void MessageLog(string message)
    {
        Console.WriteLine(message);
    }

    public void MessageLogWarning(string message)
    {
        Console.WriteLine(message);
    }

    public void MessageLogError(string message)
    {
        Console.WriteLine("Error: " + message);
    }

    public void MessageLogException(Exception exception)
    {
        Console.WriteLine("Exception: " + exception.Message);
    }
}
}
