using System;
using BelsaNex.ClientFramework.Log;
using UnityEngine;

/// <summary>
/// Writes the framework's and the game manager's log to Unity's console, each line stamped with the
/// time when asked to.
/// </summary>
public class UnityLogger : BelsaNex.ClientFramework.Log.ILogger
{
	private readonly bool timestamps;

	public UnityLogger(bool timestamps)
	{
		this.timestamps = timestamps;
	}

	private string Format(string message)
	{
		return timestamps ? DateTime.Now.ToString("HH:mm:ss.fff ") + message : message;
	}

	public void MessageLog(string message)
	{
		Debug.Log(Format(message));
	}

	public void MessageLogWarning(string message)
	{
		Debug.LogWarning(Format(message));
	}

	public void MessageLogError(string message)
	{
		Debug.LogError(Format(message));
	}

	public void MessageLogException(Exception exception)
	{
		Debug.LogException(exception);
	}
}
