/*
 * Sends queued packets on a worker thread. Add enqueues under a lock and pulses. Run keeps calling
 * WritePacketsAsync, which waits for a packet, starts BeginWrite, and blocks until the write's
 * wait handle is signalled. WriteComplete ends the write, then calls the packet's Sent and queues
 * PacketSent through MessageQueue. On a failed write it calls FailedToSend instead. Reset empties
 * the queue and wakes every waiter.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Threading.Messaging;

namespace BelsaNex.ClientFramework.Net.Tcp.Packet {
	public class TcpPacketWriter : TcpPacketStreamIO {
		#region Fields

		/// <summary>
		/// A packet has been sent - invoked on the writer thread
		/// </summary>
		public event EventHandler PacketSent;

		private readonly Queue<TcpPacket> queue = new Queue<TcpPacket> ();

		#endregion

		public TcpPacketWriter() {}

		public void Add(TcpPacket packet) {
			// After disposal, added packets are dropped without notice.
			if (disposed) return;
			lock (queue) {
				queue.Enqueue (packet);
				Monitor.Pulse (queue); //Wake up!
			}
		}

		protected override void Reset() {
			lock (queue) {
				queue.Clear ();
				// PulseAll lets a worker blocked in Monitor.Wait recheck the cancel token. If no
				// cancel was requested, the empty queue sends it back to waiting.
				Monitor.PulseAll (queue);
			}
		}

		public override void Cancel() {
			// Cancel comes before Reset, so the worker that Reset wakes already sees the request
			// and returns.
			base.Cancel();
			Reset ();
		}

		protected override void Run() {
			while (true) {
				if (cancelToken.IsCancelRequest) {
					return;
				}
				try {
					WritePacketsAsync ();
				}
				catch (SocketException e) {
					FrameworkLogger.Warning ("Socket exception: " + e.Message);
					OnPacketError ();
					return;
				}
				catch (Exception e) {
					if (e.InnerException is SocketException) {
						FrameworkLogger.Warning ("Socket exception: " + e.Message);
					}
					else {
						FrameworkLogger.Exception (e);
					}
					OnPacketError ();
					return;
				}
			}
		}

		private void WritePacketsAsync() {
			TcpPacket packet;
			lock (queue) {
				// The while loop rechecks the count because a wake-up, such as from Reset, can
				// leave the queue empty.
				while (queue.Count == 0) {
					Monitor.Wait (queue);
					if (cancelToken.IsCancelRequest) return;
				}
				packet = queue.Dequeue ();
			}

			// A null packet is skipped, and Run's loop goes back to waiting.
			if (packet == null) return;
			try {
				// Begin transmitting the data to the remote device.
				IAsyncResult result = stream.BeginWrite (packet.Data, 0, packet.Data.Length, WriteComplete, packet);

				// Wait for the data transmission.
				result.AsyncWaitHandle.WaitOne ();
			}
			catch (Exception) {
				// If BeginWrite or the wait throws, no failure is reported by WriteComplete, so
				// FailedToSend is called here.
				TcpSendPacket sendPacket = packet as TcpSendPacket;
				if(sendPacket != null) sendPacket.FailedToSend();
			}
		}

		private void WriteComplete(IAsyncResult result) {
			TcpPacket packet =  result.AsyncState as TcpPacket;
			try {
				// Complete sending the data to the remote device.
				stream.EndWrite (result);
			}
			catch (Exception e) {
				FrameworkLogger.Warning ("Write failed: " + e.Message);
				TcpSendPacket failedPacket = packet as TcpSendPacket;
				if(failedPacket != null) failedPacket.FailedToSend();
				return;
			}
			
			TcpSendPacket sendPacket = packet as TcpSendPacket;
			if(sendPacket != null) sendPacket.Sent();

			MessageQueue.Invoke(MessageEvent.TryCreate(PacketSent, this, new TcpPacketEventArgs(packet)));
		}
	}
}
