/*
 * Reports which TCP connection closed and the reason given for the disconnect.
 */
using System;
using BelsaNex.ClientFramework.Net.Tcp;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class TcpDisconnectedEventArgs : EventArgs
	{
		public readonly TcpConnection connection;
		public readonly TcpDisconnectReason reason;

		public TcpDisconnectedEventArgs(TcpConnection connection, TcpDisconnectReason reason)
		{
			this.connection = connection;
			this.reason = reason;
		}
	}
}
