/*
 * Drives the client framework's NetworkHandler against a local HttpListener that answers each
 * incoming request with the next JSON body a test has queued, and records the path and body of
 * each request. Each test queues answers, then queues a NetCommand on the handler's
 * commandHandler. It then pumps the framework's message queue with FrameworkPump until the
 * expected event has fired. The nested Provider points the handler at the listener and supplies
 * the device id and login key that show up in the recorded requests. The TCP test also opens a raw
 * TcpListener to act as the game server whose address the HTTP login answer hands out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Http;
using Xunit;

namespace Darkzone.Tests.Framework
{
	/// <summary>
	/// xUnit runs the tests of one collection one at a time, and FrameworkPump drives the single
	/// MessageHandler.Instance() queue that every test here pumps.
	/// </summary>
	[Collection("Framework")]
	public class NetCommandHttpTests : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// One answer is dequeued per incoming request, in the order the test enqueued them; the
		/// lock on this queue also guards requests, since Serve runs on a pool thread.
		/// </summary>
		private readonly Queue<string> answers = new Queue<string>();
		/// <summary>
		/// Each entry is the request's path, a space, then its body, e.g. "/player/rename
		/// hwid=device-1&amp;key=key-1&amp;name=abc".
		/// </summary>
		private readonly List<string> requests = new List<string>();
		private readonly NetworkHandler networkHandler = new NetworkHandler();
		private readonly string address;

		public NetCommandHttpTests()
		{
			// Binding port 0 lets the OS pick a free loopback port; the probe is stopped at once
			// so HttpListener can take that same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			address = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(address + "/");
			listener.Start();
			// Serve loops on a pool thread for the test's whole life, answering requests as they
			// come.
			Task.Run(Serve);
			networkHandler.SetHttpHandler(new HttpHandler());
			// Without this provider the handler would have no server address; with it, every HTTP
			// command reaches Serve.
			networkHandler.SetGameInformationProvider(new Provider(address));
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// GetContext blocks until a request arrives; after Dispose closes the listener it
				// throws, and the loop ends quietly.
				try { context = listener.GetContext(); } catch (Exception) { return; }
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				string answer;
				lock (answers)
				{
					requests.Add(context.Request.Url.AbsolutePath + " " + body);
					answer = answers.Dequeue();
				}
				byte[] data = Encoding.UTF8.GetBytes(answer);
				context.Response.OutputStream.Write(data, 0, data.Length);
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			networkHandler.Dispose();
			// Closing the listener is also what ends Serve's loop.
			listener.Close();
		}

		[Fact]
		public void CommandsGoOverHttpAndTheirAnswersAreHandled()
		{
			// Three answers for the three commands below, served in order: a success carrying
			// result 7, an error with debug details, and an error the handler turns into a desync.
			answers.Enqueue("{\"type\":\"success\",\"time\":1700000000,\"data\":{\"result\":7}}");
			answers.Enqueue("{\"type\":\"error\",\"error\":10013,\"debug\":{\"message\":\"taken\"}}");
			answers.Enqueue("{\"type\":\"error\",\"error\":10001}");

			NetCommand success = new NetCommand(CommandInterface.Player + "rename", "name=abc");
			NetCommandRequest answered = null;
			success.ResponseReceived += (s, e) => answered = (NetCommandRequest)s;
			networkHandler.commandHandler.QueueCommand(success);
			Assert.True(FrameworkPump.Until(() => answered != null));
			Assert.Equal(7, (int)JsonPath.ResultPath.Get(answered.JsonData));
			// The handler puts the provider's device id and login key ahead of the command's own
			// parameters in the body.
			Assert.Equal("/player/rename hwid=device-1&key=key-1&name=abc", requests[0]);

			NetCommand refused = new NetCommand(CommandInterface.Player + "rename", "name=abc");
			NetCommandRequest failed = null;
			refused.ResponseFailed += (s, e) => failed = (NetCommandRequest)s;
			networkHandler.commandHandler.QueueCommand(refused);
			Assert.True(FrameworkPump.Until(() => failed != null));
			Assert.Equal(Error.PlayerNameTaken, failed.Error);
			// This error is reported to the command through ResponseFailed and does not count as a
			// desync.
			Assert.False(failed.IsDesynced);

			DesyncEventArgs desync = null;
			networkHandler.DesyncEvent += (s, e) => desync = (DesyncEventArgs)e;
			networkHandler.commandHandler.QueueCommand(new NetCommand(CommandInterface.City + "upgrade", "id=1"));
			Assert.True(FrameworkPump.Until(() => desync != null));
			Assert.Equal(Error.FatalSyncError, desync.error);
			// Once a desync is raised, the command handler disables itself.
			Assert.False(networkHandler.commandHandler.IsEnabled());
		}

		[Fact]
		public void ARetryErrorSendsTheCommandAgain()
		{
			// The first answer is an error the handler retries on; the second, a success,
			// completes the command.
			answers.Enqueue("{\"type\":\"error\",\"error\":10002}");
			answers.Enqueue("{\"type\":\"success\",\"data\":{}}");

			NetCommand command = new NetCommand(CommandInterface.City + "collect", "id=2");
			int failures = 0;
			bool answered = false;
			command.ResponseFailed += (s, e) => failures++;
			command.ResponseReceived += (s, e) => answered = true;
			networkHandler.commandHandler.QueueCommand(command);

			Assert.True(FrameworkPump.Until(() => answered));
			// The retry shows as exactly one ResponseFailed before ResponseReceived, and the
			// listener saw two requests.
			Assert.Equal(1, failures);
			Assert.Equal(2, requests.Count);
		}

		[Fact]
		public async Task TheConnectionLogsInAndCommandsThenGoOverTcp()
		{
			// A second local listener plays the TCP game server; its port is written into the HTTP
			// login answer so the handler connects there.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			answers.Enqueue("{\"type\":\"success\",\"data\":{\"server\":\"127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "\",\"login_code\":\"c0de\"}}");
			TcpConnectionStateHandler states = networkHandler.GetConnectionStateHandler();
			// The server greets with its version as soon as it accepts, as the stand-in does.
			Task<TcpClient> accept = Task.Run(() =>
			{
				TcpClient client = server.AcceptTcpClient();
				client.GetStream().Write(Encoding.UTF8.GetBytes("{\"version\":\"1\"}\n"));
				return client;
			});
			try
			{
				states.StartConnect();
				// StartConnect logs in over HTTP first; reaching LoginRequest shows that answer
				// was read and the socket opened.
				Assert.True(FrameworkPump.Until(() => states.GetConnectionState() == TcpConnectionState.LoginRequest));
				Assert.StartsWith("/auth/device login_hwid=device-1&login_key=key-1", requests[0]);
				using (TcpClient peer = await accept)
				{
					peer.ReceiveTimeout = 5000;
					StreamReader reader = new StreamReader(peer.GetStream());
					StreamWriter writer = new StreamWriter(peer.GetStream()) { AutoFlush = true };
					// The client's first TCP line carries the login code from the HTTP answer; a
					// success line back moves the state to Ready.
					Assert.Equal("login login_code=c0de", reader.ReadLine());
					writer.Write("{\"type\":\"success\"}\n");
					Assert.True(FrameworkPump.Until(() => states.GetConnectionState() == TcpConnectionState.Ready));

					NetCommand command = new NetCommand(CommandInterface.Player + "load");
					NetCommandRequest answered = null;
					command.ResponseReceived += (s, e) => answered = (NetCommandRequest)s;
					NetCommandRequest request = null;
					networkHandler.commandHandler.SendRequestEvent += (s, e) => request = (NetCommandRequest)s;
					networkHandler.commandHandler.QueueCommand(command);
					// Over TCP a command goes as a call line with a request id, 1 for the first
					// command.
					Assert.Equal("call 1 /player/load", reader.ReadLine());
					Assert.True(FrameworkPump.Until(() => request != null && request.IsSent));

					// Another packet written (the pong to a ping) is not taken for the request's own.
					int heard = 0;
					bool written = false;
					// heard counts OnRequestSent raised after the request was already sent; the
					// pong written below must not raise it, so it stays 0.
					request.OnRequestSent += r => heard++;
					networkHandler.tcpHandler.PacketWriter.PacketSent += (s, e) => written |= Encoding.UTF8.GetString(((TcpPacketEventArgs)e).Packet.Data) == "pong\n";
					writer.Write("ping\n");
					Assert.True(FrameworkPump.Until(() => written));
					Assert.Equal("pong", reader.ReadLine());
					Assert.Equal(0, heard);
					// request_id 1 ties this answer to the pending load command.
					writer.Write("{\"type\":\"success\",\"data\":{\"request_id\":1,\"result\":5}}\n");
					Assert.True(FrameworkPump.Until(() => answered != null));
					Assert.Equal(5, (int)JsonPath.ResultPath.Get(answered.JsonData));
				}
			}
			finally
			{
				server.Stop();
			}
		}

		/// <summary>
		/// Fixed answers for the handler's device, login and storage questions; "device-1" and
		/// "key-1" are the values the request assertions look for.
		/// </summary>
		private class Provider : IGameInformationProvider
		{
			private readonly IServerEnvironment environment;

			public Provider(string address)
			{
				environment = new ServerEnvironment(ServerType.Dev, address, ".bundle", "1.0");
			}

			public string GetUserLanguageCode() { return "en"; }
			public string GetPlatform() { return "test"; }
			public string GetDeviceUid() { return "device-1"; }
			public string GetUserAgent() { return "tests"; }
			public string GetPersistentPath() { return Path.GetTempPath(); }
			public string GetLoginKey() { return "key-1"; }
			public string GetDataStorePath(string fileName) { return Path.Combine(Path.GetTempPath(), fileName); }
			public IServerEnvironment GetServerEnvironment() { return environment; }
		}
	}
}
