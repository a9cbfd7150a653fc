/*
 * Pairs a sent command request with the protocol it went out over; both properties can still be
 * set after construction.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class NetRequestEventArgs : EventArgs
	{
		public NetCommandRequest Request { get; set; }
		public NetCommandProtocol Protocol { get; set; }

		public NetRequestEventArgs(NetCommandRequest request, NetCommandProtocol protocol)
		{
			Request = request;
			Protocol = protocol;
		}
	}
}
