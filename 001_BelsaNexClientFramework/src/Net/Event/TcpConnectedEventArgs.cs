/*
 * Hands listeners the network stream of a TCP connection that has just been established.
 */
using System;
using System.Net.Sockets;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class TcpConnectedEventArgs : EventArgs
	{
		public readonly NetworkStream	networkStream;
		
		public TcpConnectedEventArgs( NetworkStream networkStream )
		{
			this.networkStream = networkStream;
		}
	}
}
