using System;
using System.Diagnostics;
using System.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace Darkzone.Tests.Framework
{
	/// <summary>
	/// Plays the main loop: processes the message queue until the condition holds.
	/// </summary>
	public static class FrameworkPump
	{
		public static bool Until(Func<bool> done, int timeoutMs = 5000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				if (watch.ElapsedMilliseconds > timeoutMs)
					return false;
				MessageHandler.Instance().ProcessQueue();
				Thread.Sleep(5);
			}
			return true;
		}
	}
}
