/*
 * Raises PacketReceived through MessageQueue with PingEventArgs when a text line is "ping" (true)
 * or "pong" (false). Any other string, and any non-string data, raises nothing.
 */
using System;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Net.Tcp.Packet;

namespace BelsaNex.ClientFramework.Net.Tcp.Filter {
	public class PingTcpPacketFilter : ITcpPacketFilter {
		public const string pingMessage = "ping";
		public const string pongMessage = "pong";

		public event EventHandler PacketReceived;
		
		public void ReceivePacket(TcpPacketHandler handler, object data) {
			string text = data as string;
			if (text == null) return;
			// OrdinalIgnoreCase also matches "PING" or "Pong". TcpPacketHandler.GetPacketType
			// routes lines here with the same test.
			if (text.Equals (pingMessage, StringComparison.OrdinalIgnoreCase)) {
				MessageQueue.Invoke (PacketReceived, this, new PingEventArgs (true));
			} else if (text.Equals (pongMessage, StringComparison.OrdinalIgnoreCase)) {
				MessageQueue.Invoke (PacketReceived, this, new PingEventArgs (false));
			}
		}

		public TcpPacketType GetMessageType() {
			return TcpPacketType.Ping;
		}
	}
}
