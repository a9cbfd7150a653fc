// Stand-in for the game's server (not the real server): answers the HTTP paths and TCP packets that the
// client's code sends, on 127.0.0.1 only, from one player's state kept in memory (ServerState).
using System;
using System.Net;
using System.Net.Sockets;

namespace GameServerStandIn
{
	public class GameServer : IDisposable
	{
		public const string PortSetting = "GAMESERVER_PORT";

		public readonly ServerState State;
		public readonly CommandTable Commands;
		private HttpFrontEnd http;
		private TcpFrontEnd tcp;

		public GameServer(string dataPath = null)
		{
			State = new ServerState(new ServerData(dataPath ?? ServerData.DefaultPath()));
			Commands = CommandTable.CreateDefault();
			State.PlayerRead = Commands.PreparePlayer;
		}

		/// <summary>
		/// When set, the game socket closes each connection as soon as it is made.
		/// </summary>
		public bool RefuseConnections { get; set; }

		public int HttpPort { get { return http.Port; } }

		public int TcpPort { get { return tcp.Port; } }

		/// <summary>
		/// The address the client is pointed at (its setting DARKZONE_SERVER).
		/// </summary>
		public string Address { get { return "http://" + IPAddress.Loopback + ":" + HttpPort; } }

		/// <summary>
		/// Port 0 takes any free port.
		/// </summary>
		public GameServer Start(int port = 0)
		{
			tcp = new TcpFrontEnd(this);
			http = new HttpFrontEnd(this, port != 0 ? port : FreePort());
			tcp.Start();
			http.Start();
			return this;
		}

		public static int PortFromSettings()
		{
			int port;
			return int.TryParse(Environment.GetEnvironmentVariable(PortSetting), out port) ? port : 0;
		}

		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public void Dispose()
		{
			if (http != null)
				http.Dispose();
			if (tcp != null)
				tcp.Dispose();
		}

		internal static void Log(string text)
		{
			Console.WriteLine("[GameServer] " + text);
		}
	}
}
