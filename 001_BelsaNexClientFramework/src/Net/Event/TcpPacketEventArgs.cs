/*
 * Carries either a binary packet or a text packet. Each constructor fills one of them and leaves
 * the other null, so listeners must check which property is set.
 */
using System;
using BelsaNex.ClientFramework.Net.Tcp.Packet;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class TcpPacketEventArgs : EventArgs
	{
		private readonly TcpPacket bytePacket;
		private readonly TcpTextPacket textPacket;

		public TcpPacket Packet { get { return bytePacket; } }
		public TcpTextPacket TextPacket { get { return textPacket; } }

		public TcpPacketEventArgs(TcpPacket packet)
		{
			bytePacket = packet;
			textPacket = null;
		}

		public TcpPacketEventArgs(TcpTextPacket packet)
		{
			bytePacket = null;
			textPacket = packet;
		}
	}
}
