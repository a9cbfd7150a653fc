/*
 * Carries a single ping flag to event listeners.
 */
using System;

namespace BelsaNex.ClientFramework.Net.Event
{
    public class PingEventArgs : EventArgs
	{
		public readonly bool ping;

		public PingEventArgs(bool ping)
		{
			this.ping = ping;
		}
	}
}
