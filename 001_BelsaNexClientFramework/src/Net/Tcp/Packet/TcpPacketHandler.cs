using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Net.Tcp.Filter;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Event;

namespace BelsaNex.ClientFramework.Net.Tcp.Packet {

	/// <summary>
	/// Routes each received line to the filter registered for its type, then queues
	/// OnStringReceived for that same line on the main thread.
	/// </summary>
	public class TcpPacketHandler {

		#region Fields
		
		public static readonly char[] lineBreak = new char[] { '\n' };

		#endregion

		#region Fields

		private Dictionary<TcpPacketType, ITcpPacketFilter> packetHandlers;
		private readonly TcpPacketWriter writer;
		private readonly List<EventArgs> heldPackets = new List<EventArgs>();
		private bool paused;
		
		/// <summary>
		/// A string packet has been recieved - invoked on the main thread
		/// </summary>
		public event EventHandler OnStringReceived;

		/// <summary>
		/// A packet error has occured
		/// </summary>
		public event EventHandler OnPacketError;

		#endregion

		public TcpPacketHandler(TcpPacketReader reader, TcpPacketWriter writer) {
			this.packetHandlers = new Dictionary<TcpPacketType, ITcpPacketFilter>(new TcpMessageTypeComparer());

			packetHandlers.Add(TcpPacketType.Json, new JsonTcpPacketFilter());
			packetHandlers.Add(TcpPacketType.Text, new TextTcpPacketFilter());
			PingTcpPacketFilter ping = new PingTcpPacketFilter();
			packetHandlers.Add(TcpPacketType.Ping, ping);
			// Only the ping filter's event is wired here, so "ping" and "pong" lines are acted on;
			// JSON and text results go to whoever subscribes to those filters.
			ping.PacketReceived += HandlePingPacket;

			reader.PacketReceived += PacketReceived;
			reader.PacketError += PacketError;

			this.writer = writer;
			writer.PacketSent += PacketSent;
			writer.PacketError += PacketError;
		}

		private void HandlePingPacket(object sender, EventArgs e) {
			PingEventArgs pingPacket = (PingEventArgs) e;
			// A "pong" line arrives with ping false and gets no reply, so two peers never answer
			// each other in a loop.
			if (pingPacket.ping) {
				writer.Add(new TcpPacket("pong"));
				FrameworkLogger.Debug("Sent pong");
			}
		}

		private void PacketError(object sender, EventArgs e) {
			if (OnPacketError != null) OnPacketError(sender, e);
		}

		public ITcpPacketFilter GetPacketFilter(TcpPacketType packetType) {
			ITcpPacketFilter handler = null;
			if(packetHandlers.TryGetValue(packetType, out handler)) {
				return handler;
			}
			return null;
		}

		/// <summary>
		/// While paused, received packets are held; unpausing handles them in the order they came.
		/// </summary>
		public void SetPaused(bool paused) {
			lock (heldPackets) {
				this.paused = paused;
				if (paused) return;
				for (int i = 0; i < heldPackets.Count; i++) {
					HandlePacket(heldPackets[i]);
				}
				heldPackets.Clear();
			}
		}

		private void PacketReceived(object sender, EventArgs e) {
			lock (heldPackets) {
				if (paused) {
					heldPackets.Add(e);
					return;
				}
			}
			HandlePacket(e);
		}

		private void HandlePacket(EventArgs e) {
			TcpPacketEventArgs packetEvent = e as TcpPacketEventArgs;
			if (packetEvent == null) return;
			TcpPacket packet = packetEvent.TextPacket;
			if (packet == null) return;

			if(packet is TcpTextPacket) {
				string text = ((TcpTextPacket) packet).text;
				if(text != null) {
					// Splits on '\n' only and drops empty entries, so "a\n\nb\n" gives two lines.
					// A "\r\n" sender leaves '\r' on each line, and "ping\r" falls through to
					// Text.
					string[] lines = text.Split(TcpPacketHandler.lineBreak, StringSplitOptions.RemoveEmptyEntries);

					for (int i = 0; i < lines.Length; i++) {
						string line = lines[i];

						TcpPacketType type = GetPacketType(line);
						// The filter runs before the string event.
						FilterPacket(type, line);

						if (OnStringReceived != null) {
							MessageQueue.Invoke(OnStringReceived, line);
						}
					}
				}
			}
			else {
				// No Binary filter is registered in the constructor, so binary packets reach no
				// filter.
				FilterPacket(TcpPacketType.Binary, packet.Data);
			}
		}

		/// <summary>
		/// "{..." is Json, "ping" or "pong" in any case is Ping, and anything else is Text. Leading
		/// whitespace before '{' makes a line Text.
		/// </summary>
		public TcpPacketType GetPacketType(string data) {

			if (data.StartsWith('{')){
				return TcpPacketType.Json;
			}
			else if (data.Equals("ping", StringComparison.OrdinalIgnoreCase) || data.Equals("pong", StringComparison.OrdinalIgnoreCase)) {
				return TcpPacketType.Ping;
			}
			return TcpPacketType.Text;
		}

		/// <summary>
		/// Types with no registered filter are ignored silently.
		/// </summary>
		private void FilterPacket(TcpPacketType packetType, object packetData) {
			ITcpPacketFilter filter = null;
			if (packetHandlers.TryGetValue(packetType, out filter)) {
				filter.ReceivePacket(this, packetData);
			}
		}

		private void PacketSent(object sender, EventArgs e) {

		}
	}
}
