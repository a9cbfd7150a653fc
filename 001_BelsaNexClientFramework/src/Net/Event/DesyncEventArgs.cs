/*
 * Describes a desync: the error, whether an immediate reload is forced, and a countdown in
 * seconds, which is the only field that stays writable after construction.
 */
using System;
using BelsaNex.ClientFramework.Net.Common;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class DesyncEventArgs : EventArgs
	{
		public readonly Error error;
		public readonly bool forceInstantReload;
		public int secondsRemaining;

		public DesyncEventArgs( Error error, bool forceInstantReload, int secondsRemaining )
		{
			this.error = error;
			this.forceInstantReload = forceInstantReload;
			this.secondsRemaining = secondsRemaining;
		}
	}
}
