/*
 * Parses one received text line as JSON and raises PacketReceived through MessageQueue with
 * JsonEventArgs. Non-string data is ignored.
 */
using System;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Log;

namespace BelsaNex.ClientFramework.Net.Tcp.Filter {
	public class JsonTcpPacketFilter : ITcpPacketFilter {
		public event EventHandler PacketReceived;

		public void ReceivePacket (TcpPacketHandler handler, object data) {
			string text = data as string;
			if (text == null) return;
			// A null result from JsonUtils counts as invalid: the line is logged as a warning and
			// no event is raised.
			LitJson.JsonData jsonData = JsonUtils.ConvertToJsonData (text);
			if (jsonData == null) {
				FrameworkLogger.Warning ("Invalid Json Packet: " + text);
				return;
			}

			MessageQueue.Invoke (PacketReceived, this, new JsonEventArgs (jsonData));
		}

		public TcpPacketType GetMessageType() {
			return TcpPacketType.Json;
		}
	}
}
