// Stand-in for the game's server (not the real server): the game socket of TcpConnectionStateHandler and
// TcpCommandProtocolHandler. Lines end in "\n": the server's version on connect, "login login_code=..",
// "call <id> <command>?<params>", "ping"/"pong", and the client's "pause", "unpause", "quit", "state ..".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServerStandIn
{
	public class TcpFrontEnd : IDisposable
	{
		public const string ServerVersion = "1";
		private const int PingMillis = 15000;
		// A command's answer comes back after a network's round trip, as a real server's does, not at once
		// over loopback: the client's tasks may listen for an answer only after they have sent its command
		// (BaseTask.NotifyServer, the realm grid requests of a timer thread).
		private const int RoundTripMillis = 20;

		private readonly GameServer server;
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly List<TcpClient> clients = new List<TcpClient>();
		private volatile bool stopped;

		public TcpFrontEnd(GameServer server)
		{
			this.server = server;
		}

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public void Start()
		{
			listener.Start();
			new Thread(Run) { IsBackground = true, Name = "GameServer TCP" }.Start();
			GameServer.Log("game socket on " + listener.LocalEndpoint);
		}

		private void Run()
		{
			while (!stopped)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				if (server.RefuseConnections)
				{
					GameServer.Log("connection refused");
					client.Close();
					continue;
				}
				lock (clients)
					clients.Add(client);
				new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			object writeLock = new object();
			bool loggedIn = false;
			Action<string> send = line =>
			{
				byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
				lock (writeLock)
					stream.Write(bytes, 0, bytes.Length);
			};
			Timer ping = new Timer(_ => { try { send("ping"); } catch (Exception) { } }, null, PingMillis, PingMillis);
			try
			{
				JsonData version = new JsonData();
				version["version"] = ServerVersion;
				send(version.ToJson());

				StreamReader reader = new StreamReader(stream, Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.TrimEnd('\r');
					if (line.Length == 0)
						continue;
					int space = line.IndexOf(' ');
					string word = space < 0 ? line : line.Substring(0, space);
					string rest = space < 0 ? "" : line.Substring(space + 1);
					switch (word)
					{
						case "ping":
							send("pong");
							break;
						case "pong":
						case "pause":
						case "unpause":
						case "state":
							break;
						case "quit":
							return;
						case "login":
							loggedIn = server.State.TakeLoginCode(new FormParams(rest).Get("login_code"));
							GameServer.Log(loggedIn ? "login" : "login refused");
							send((loggedIn ? Answer.Success(null) : Answer.Failure(Answer.ReLoginRequired, "Unknown login code")).ToJson());
							if (loggedIn)
								server.State.AddSocket(send);
							break;
						case "call":
							if (loggedIn)
							{
								Thread.Sleep(RoundTripMillis);
								send(Call(rest));
							}
							else
								GameServer.Log("call before the login, not answered: " + rest);
							break;
						default:
							GameServer.Log("unknown packet: " + line);
							break;
					}
				}
			}
			catch (Exception e)
			{
				if (!stopped)
					GameServer.Log("client closed: " + e.Message);
			}
			finally
			{
				ping.Dispose();
				server.State.RemoveSocket(send);
				client.Close();
				lock (clients)
					clients.Remove(client);
			}
		}

		/// <summary>
		/// "&lt;id&gt; &lt;command&gt;?&lt;params&gt;". A call that comes before the login is not answered: the
		/// client sends its requests again once it is logged in (NetCommandHandler.CancelRequests).
		/// </summary>
		private string Call(string text)
		{
			int space = text.IndexOf(' ');
			int requestId;
			if (space < 0 || !int.TryParse(text.Substring(0, space), out requestId))
				return Answer.Failure(Answer.InvalidRequest, "Malformed call").ToJson();
			string call = text.Substring(space + 1);
			int query = call.IndexOf('?');
			string command = query < 0 ? call : call.Substring(0, query);
			GameServer.Log("call " + requestId + " " + command);
			return server.Commands.Execute(server.State, requestId, command, new FormParams(query < 0 ? null : call.Substring(query + 1)));
		}

		public void Dispose()
		{
			stopped = true;
			listener.Stop();
			lock (clients)
			{
				foreach (TcpClient client in clients)
					client.Close();
				clients.Clear();
			}
		}
	}
}
