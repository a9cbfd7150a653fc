using System;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Threading;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Utils;

namespace BelsaNex.ClientFramework.Net.Tcp.Packet {
	/// <summary>
	/// Reads on its own thread and raises PacketReceived with one text packet for each batch that
	/// ends in a newline.
	/// </summary>
	public class TcpPacketReader : TcpPacketStreamIO {
		
		#region Constants

		public const int BufferSize = 8192; //8KB

		#endregion

		#region Static

		public static readonly byte[] LineBreakBytes = FileUtils.GetBytes("\n");

		#endregion

		#region Fields

		private byte[] buffer = new byte[BufferSize];

		private MemoryStream readBuffer;
		private int bufferLength = 0;
		private volatile bool gzipEnabled = false;
		private int discardedBuffers = 0;
		private int invalidBuffers = 0;

		/// <summary>
		/// A packet has been received - invoked on the readers thread
		/// </summary>
		public event EventHandler PacketReceived;

		#endregion

		public TcpPacketReader() {}

		/// <summary>
		/// The worker on a replaced stream ends when that stream is disposed: wait for it, so that
		/// Start services the new one. The writer's worker serves whichever stream is set.
		/// </summary>
		protected override void Reset() {
			Thread old = thread;
			if (old != null && old != Thread.CurrentThread) {
				old.Join();
			}
		}

		/// <summary>
		/// The loop ends on cancel, a closed socket or any exception. Errors are reported only
		/// while not disposed, so closing through Dispose stays quiet.
		/// </summary>
		protected override void Run() {
			// Each worker reads its own stream; one that SetStream has replaced ends quietly.
			NetworkStream runStream = stream;
			while (true) {
				try {
					if (cancelToken.IsCancelRequest) {
						FrameworkLogger.Debug("Cancelled");
						return;
					}

					bool connected = ReadPacketsSync(runStream);

					if (!connected) {
						if (!disposed && runStream == stream) {
							FrameworkLogger.Warning("Socket has been closed (read)");
							OnPacketError();
						}
						return;
					}
				}
				catch (SocketException e) {
					if (!disposed && runStream == stream) {
						FrameworkLogger.Warning("Socket exception: " + e.Message);
						OnPacketError();
					}
					return;
				}
				catch (Exception e) {
					if (!disposed && runStream == stream) {
						if (e.InnerException is SocketException) {
							FrameworkLogger.Warning("Socket exception: " + e.Message);
						}
						else {
							FrameworkLogger.Exception(e);
						}
						OnPacketError();
					}
					return;
				}
			}
		}

		/// <summary>
		/// Reads packets from the stream. Returns false if there are no bytes to read (the socket has been closed).
		/// </summary>
		private bool ReadPacketsSync(NetworkStream stream) {
			// Read blocks until data arrives. 0 means the peer closed the connection.
			int length = stream.Read(buffer, 0, buffer.Length);
			if (length <= 0) return false;

			// Keeps reading while DataAvailable, so a burst larger than 8192 bytes is gathered
			// into one readBuffer before it is parsed.
			while (length > 0) {
				if (readBuffer == null) {
					readBuffer = new MemoryStream(length);
					bufferLength = 0;
				}
				readBuffer.Write(buffer, 0, length);
				bufferLength += length;
				
				if (disposed) return true;
				
				if (!stream.DataAvailable) {
					break;
				}

				length = stream.Read(buffer, 0, buffer.Length);
			}
			OnPacketComplete();
			return true;
		}

		/// <summary>
		/// Strings only need to be converted to a packet that can be dispatched
		/// to the other half of the application according to its type.
		/// </summary>
		private void OnPacketComplete() {
			if (readBuffer != null && (readBuffer.Length > 0)) {
				if (!cancelToken.IsCancelRequest) {
					
					string unzipped = null;
					if (IsGZipBuffer()) {
						// Compressed data is whole once it unpacks to text ending in a linebreak.
						unzipped = Unzip();
						if (unzipped == null || !unzipped.EndsWith("\n")) return;
					}
					//Check if the last char is a linebreak, if there isn't it means we dont have the whole packet.
					else if (!IsLastCharLinebreak()) {
						// Returning here skips the reset below, so partial data stays buffered.
						// Reads of "pi" then "ng\n" dispatch "ping\n" once.
						return;
					}
					// With no subscriber, a complete batch is discarded.
					if (PacketReceived == null) {
						discardedBuffers++;
					} else {
						string nextString = unzipped ?? GetStringFromBuffer();

						TcpTextPacket textPacket = new TcpTextPacket(nextString);
						PacketReceived(this, new TcpPacketEventArgs(textPacket));
					}
				}
			}

			// Reset so the next read starts a fresh buffer.
			if (readBuffer != null) {
				readBuffer.Close();
				readBuffer = null;
				bufferLength = 0;
			}
		}

		/// <summary>
		/// Checks if the last char is a linebreak.
		/// </summary>
		/// <returns><c>true</c>, if the last char is a linebreak, <c>false</c> otherwise.</returns>
		private bool IsLastCharLinebreak() {
			byte[] terminatorBytes = LineBreakBytes;
			// GetBuffer returns the whole backing array, which can be longer than the data
			// written, so bufferLength marks the real end.
			byte[] buffer = readBuffer.GetBuffer();
			if (bufferLength < terminatorBytes.Length) return false;
			for (int i = 0; i < terminatorBytes.Length; i++) {
				if (buffer [bufferLength - terminatorBytes.Length + i] != terminatorBytes [i]) {
					return false;
				}
			}
			return true;
		}

		public void EnableGZip() {
			gzipEnabled = true;
		}

		public void DisableGZip() {
			gzipEnabled = false;
		}

		public bool IsGZipEnabled() {
			return gzipEnabled;
		}

		/// <summary>
		/// Bytes read but not yet handed on as a packet.
		/// </summary>
		public int GetBufferLength() {
			return bufferLength;
		}

		public long GetMemoryStreamLength() {
			MemoryStream stream = readBuffer;
			return stream != null ? stream.Length : 0;
		}

		/// <summary>
		/// Whole packets dropped because nothing listened.
		/// </summary>
		public int GetPreviouslyDiscardedBuffers() {
			return discardedBuffers;
		}

		/// <summary>
		/// Reads of compressed data that could not be unpacked yet.
		/// </summary>
		public int GetInvalidBufferCount() {
			return invalidBuffers;
		}

		private bool IsGZipBuffer() {
			byte[] data = readBuffer.GetBuffer();
			return gzipEnabled && bufferLength > 1 && data[0] == 0x1F && data[1] == 0x8B;
		}

		private string Unzip() {
			try {
				using (GZipStream zip = new GZipStream(new MemoryStream(readBuffer.GetBuffer(), 0, bufferLength), CompressionMode.Decompress))
				using (StreamReader reader = new StreamReader(zip)) {
					return reader.ReadToEnd();
				}
			}
			catch (Exception) {
				invalidBuffers++;
				return null;
			}
		}

		private string GetStringFromBuffer() {
			// A batch holding several lines becomes one string, and the handler splits it.
			return FileUtils.GetString(readBuffer.GetBuffer(), 0, bufferLength);
		}

		protected override void Dispose(bool disposing) {
			if (disposed) return;

			if (readBuffer != null) {
				readBuffer.Dispose();
			}
			base.Dispose(disposing);
			// Set after base.Dispose, so a second call returns at the top.
			disposed = true;
		}
	}
}
