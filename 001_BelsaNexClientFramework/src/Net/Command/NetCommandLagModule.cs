/*
 * Watches the command flow and posts CommandLagEvent through MessageQueue. It flags lag when a
 * command is queued five or more server-time seconds after the last send attempt, or when ten or
 * more commands are queued. Once lag is flagged, an emptied command queue reports LagResolved. The
 * command handler calls these hooks as commands are queued, sent, removed or retried, and Reset
 * clears both the send time and the flag.
 */
using System;

using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;

namespace BelsaNex.ClientFramework.Net.Command
{
	public class NetCommandLagModule
	{
		private const int maxCommandLagSeconds	= 5;
		private const int maxCommandsQueued		= 10;

		public event EventHandler CommandLagEvent;
		
		private readonly NetCommandHandler commandHandler;

		private long lastCommandSentAttemptTime;
		private bool lagged;

		public NetCommandLagModule(NetCommandHandler commandHandler)
		{
			this.commandHandler = commandHandler;
		}

		internal void OnCommandQueued()
		{
			if ((TimerManager.GetServerTimeSeconds() - lastCommandSentAttemptTime) >= maxCommandLagSeconds)
			{
				lagged = true;
				FireEvent(CommandLagEventType.SendCommandLag);
			}
			else if (commandHandler.GetCommandQueue().Count() >= maxCommandsQueued)
			{
				lagged = true;
				FireEvent(CommandLagEventType.CommandQueueBackLogged);
			}
		}

		internal void OnCommandRemoved()
		{
			if (lagged && commandHandler.GetCommandQueue().Count() == 0)
			{
				lagged = false;
				FireEvent(CommandLagEventType.LagResolved);
			}
		}

		/// <summary>
		/// Unlike OnCommandRemoved, this leaves lagged set, so each call made while flagged reports
		/// LagResolved again.
		/// </summary>
		internal void OnQueueEmptied()
		{
			if (lagged)
			{
				FireEvent(CommandLagEventType.LagResolved);
			}
		}

		internal void OnCommandAttemptSent()
		{
			lastCommandSentAttemptTime = TimerManager.GetServerTimeSeconds();
		}

		internal void OnCommandRetry()
		{
        }

		public void Reset()
		{
			lastCommandSentAttemptTime	= 0L;
			lagged						= false;
		}

		private void FireEvent(CommandLagEventType eventType)
		{
			MessageQueue.Invoke(CommandLagEvent, this, new CommandLagEventArgs(eventType));
		}
	}
}
