/*
 * Runs the client's TCP stack against a loopback listener. The first test connects a handler and
 * writes lines from the peer. It checks that text and JSON lines reach their packet filters, that
 * a ping is answered with pong, and that packets given to the writer reach the peer as lines. It
 * also checks that a line split across writes is delivered once, and that gzip input is decoded
 * after EnableGZip. Closing the peer then reports a drop with reason Error. The second test swaps
 * a reader's stream and checks that the new stream is read without any error. FrameworkPump
 * processes the message queue while the tests wait for each expected event.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using Xunit;

namespace Darkzone.Tests.Framework
{
	[Collection("Framework")]
	public class TcpConnectionTests
	{
		[Fact]
		public void PacketsPassTheFiltersBothWaysAndADropIsReportedWithItsReason()
		{
			// Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			TcpHandler handler = new TcpHandler();
			List<string> texts = new List<string>();
			List<string> json = new List<string>();
			TcpDisconnectedEventArgs dropped = null;
			bool connected = false;
			handler.PacketHandler.GetPacketFilter(TcpPacketType.Text).PacketReceived += (s, e) => texts.Add(((TextEventArgs)e).text);
			handler.PacketHandler.GetPacketFilter(TcpPacketType.Json).PacketReceived += (s, e) => json.Add(((JsonEventArgs)e).json.ToJson());
			handler.Connection.ConnectedEvent += (s, e) => connected = true;
			handler.Connection.DisconnectedEvent += (s, e) => dropped = (TcpDisconnectedEventArgs)e;
			try
			{
				handler.Connection.Connect(IPAddress.Loopback, ((IPEndPoint)server.LocalEndpoint).Port);
				using (TcpClient peer = server.AcceptTcpClient())
				{
					// Makes a ReadLine on the peer's side throw after five seconds rather than
					// block for good if the client writes nothing.
					peer.ReceiveTimeout = 5000;
					Assert.True(FrameworkPump.Until(() => connected));
					NetworkStream stream = peer.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.UTF8);
					// Three lines in one write. The text and JSON lines reach their filters, while
					// the ping is answered on the wire and lands in neither list, so the wait
					// expects one of each.
					byte[] data = Encoding.UTF8.GetBytes("state now\n{\"type\":\"event\",\"id\":3}\nping\n");
					stream.Write(data, 0, data.Length);

					Assert.True(FrameworkPump.Until(() => texts.Count == 1 && json.Count == 1));
					Assert.Equal("state now", texts[0]);
					Assert.Equal("{\"type\":\"event\",\"id\":3}", json[0]);
					Assert.Equal("pong", reader.ReadLine());

					handler.PacketWriter.Add(new TcpPacket("call 1 /city/upgrade?id=1"));
					Assert.Equal("call 1 /city/upgrade?id=1", reader.ReadLine());

					// A line split over two reads is handed on once, when its end arrives.
					Send(stream, Encoding.UTF8.GetBytes("{\"id\":"));
					// The pause lets the client read the first half by itself before the rest
					// arrives.
					Thread.Sleep(50);
					Send(stream, Encoding.UTF8.GetBytes("4}\n"));
					Assert.True(FrameworkPump.Until(() => json.Count == 2));
					Assert.Equal("{\"id\":4}", json[1]);

					// Enabled before the compressed bytes are written, so the reader takes them as
					// gzip.
					handler.PacketReader.EnableGZip();
					// The GZipStream is disposed before ToArray, which writes its final block and
					// trailer into the buffer.
					MemoryStream zipped = new MemoryStream();
					using (GZipStream zip = new GZipStream(zipped, CompressionMode.Compress))
						zip.Write(Encoding.UTF8.GetBytes("zipped text\n"));
					Send(stream, zipped.ToArray());
					Assert.True(FrameworkPump.Until(() => texts.Count == 2));
					Assert.Equal("zipped text", texts[1]);
				}
				// Leaving the using block closes the peer, and the client reports that as a drop.
				Assert.True(FrameworkPump.Until(() => dropped != null));
				Assert.Equal(TcpDisconnectReason.Error, dropped.reason);
				Assert.False(handler.IsConnected());
			}
			finally
			{
				handler.Dispose();
				server.Stop();
			}
		}

		[Fact]
		public void AReplacedStreamIsReadByANewWorkerAndItsOldWorkerEndsQuietly()
		{
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			int port = ((IPEndPoint)server.LocalEndpoint).Port;
			// A bare reader with no handler around it, so only its own events are counted.
			TcpPacketReader reader = new TcpPacketReader();
			int packets = 0;
			int errors = 0;
			reader.PacketReceived += (s, e) => Interlocked.Increment(ref packets);
			reader.PacketError += (s, e) => errors++;
			try
			{
				TcpClient first = new TcpClient();
				first.Connect(IPAddress.Loopback, port);
				using (TcpClient firstPeer = server.AcceptTcpClient())
				{
					reader.SetStream(first.GetStream());
					// The pause gives the first stream's worker time to start reading before the
					// stream is replaced.
					Thread.Sleep(50);
					TcpClient second = new TcpClient();
					second.Connect(IPAddress.Loopback, port);
					using (TcpClient secondPeer = server.AcceptTcpClient())
					{
						reader.SetStream(second.GetStream());
						Send(secondPeer.GetStream(), Encoding.UTF8.GetBytes("ping\n"));
						Assert.True(FrameworkPump.Until(() => Volatile.Read(ref packets) == 1));
						// Waits 200 ms for any error the old worker might raise and ignores the
						// result; the count must stay at 0.
						FrameworkPump.Until(() => errors > 0, 200);
						Assert.Equal(0, errors);
					}
				}
			}
			finally
			{
				reader.Dispose();
				server.Stop();
			}
		}

		private static void Send(NetworkStream stream, byte[] data)
		{
			stream.Write(data, 0, data.Length);
		}
	}
}
