/*
 * Carries the kind of lag change that a CommandLagEvent reports to listeners.
 */
using System;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class CommandLagEventArgs : EventArgs
	{
		public readonly CommandLagEventType	eventType;
		
		public CommandLagEventArgs(CommandLagEventType eventType)
		{
			this.eventType = eventType;
		}
	}
}
