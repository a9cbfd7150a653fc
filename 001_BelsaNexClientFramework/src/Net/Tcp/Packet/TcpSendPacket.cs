using System;

namespace BelsaNex.ClientFramework.Net.Tcp.Packet {

	/// <summary>
	/// The writer calls these per-packet callbacks when the write completes or fails. They run off
	/// the main thread.
	/// </summary>
	public class TcpSendPacket : TcpPacket {
		/// <summary>
		/// The packet failed to send - invoked on the writer thread
		/// </summary>
		public event Action OnPacketFailedToSend;
		
		/// <summary>
		/// The packet was sent successfully - this is invoked on the writer thread
		/// </summary>
		public event Action OnPacketSent;

		public TcpSendPacket(string text): base(text) {}
		public TcpSendPacket(byte[] data): base(data) {}

		/// <summary>
		/// Called from the write callback before PacketSent is queued.
		/// </summary>
		public void Sent() {
			if (OnPacketSent != null) OnPacketSent();
		}

		public void FailedToSend() {
			if(OnPacketFailedToSend != null) OnPacketFailedToSend();
		}
	}
}
