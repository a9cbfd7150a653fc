/*
 * Received text packet: keeps the string and passes null as its byte data.
 */
namespace BelsaNex.ClientFramework.Net.Tcp.Packet {
	public class TcpTextPacket : TcpPacket {
		public readonly string text;

		public TcpTextPacket(string text): base((byte[])null) {
			this.text = text;
		}
	}
}
