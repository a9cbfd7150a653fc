// Stand-in for the game's server (not the real server), run alone: listens on 127.0.0.1, port from the
// setting GAMESERVER_PORT (0 or unset: any free port), until Ctrl+C. Point the client at the address it
// prints with the setting DARKZONE_SERVER.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			using (GameServer server = new GameServer().Start(GameServer.PortFromSettings()))
			{
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
				Console.WriteLine("DARKZONE_SERVER=" + server.Address);
				stop.WaitOne();
			}
		}
	}
}
