/*
 * Handles packets of the text type: a string payload is wrapped in TextEventArgs and handed, with
 * PacketReceived, to MessageQueue.Invoke.
 */
using System;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Net.Tcp.Filter
{
	public class TextTcpPacketFilter : ITcpPacketFilter
	{
		public event EventHandler PacketReceived;

		public TcpPacketType GetMessageType()
		{
			return TcpPacketType.Text;
		}

		public void ReceivePacket(TcpPacketHandler handler, object data)
		{
			string text = data as string;
			// A payload that is null or not a string is dropped, so the event is not raised.
			if (text == null)
				return;
			
			MessageQueue.Invoke(PacketReceived, this, new TextEventArgs(text));
		}
	}
}
