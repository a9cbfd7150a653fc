// Stand-in for the game's server (not the real server): one player's state, kept in memory from the new
// player's data file (player.json) and changed by the commands the client sends.
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace GameServerStandIn
{
	public class ServerState
	{
		public readonly ServerData Data;
		public readonly object Lock = new object();
		// the support tickets the game's support screen posted (its setting DARKZONE_SUPPORT_URL points here)
		public readonly List<FormParams> SupportTickets = new List<FormParams>();
		private readonly Dictionary<string, string> loginCodes = new Dictionary<string, string>();
		private readonly List<Action<string>> sockets = new List<Action<string>>();
		private JsonData player;

		/// <summary>
		/// Runs once the player's state is read (GameServer sets it to its command modules' preparers).
		/// </summary>
		public Action<ServerState, JsonData> PlayerRead;

		public ServerState(ServerData data)
		{
			Data = data;
		}

		/// <summary>
		/// The player's state, read from player.json on first use; callers hold Lock.
		/// </summary>
		public JsonData Player
		{
			get
			{
				if (player == null)
				{
					player = ReadJson("player.json");
					if (PlayerRead != null)
						PlayerRead(this, player);
				}
				return player;
			}
		}

		public JsonData ReadJson(string name)
		{
			byte[] bytes = Data.Read(name);
			return bytes == null ? null : JsonMapper.ToObject(Encoding.UTF8.GetString(bytes));
		}

		/// <summary>
		/// A single-use code that the game socket's login takes.
		/// </summary>
		public string IssueLoginCode(string hwid)
		{
			string code = Guid.NewGuid().ToString("N");
			lock (Lock)
				loginCodes[code] = hwid;
			return code;
		}

		public bool TakeLoginCode(string code)
		{
			lock (Lock)
				return code != null && loginCodes.Remove(code);
		}

		/// <summary>
		/// Sends a packet unasked (an event, a notification) to every logged-in game socket.
		/// </summary>
		public void Push(JsonData packet)
		{
			string line = packet.ToJson();
			Action<string>[] targets;
			lock (sockets)
				targets = sockets.ToArray();
			foreach (Action<string> send in targets)
			{
				try
				{
					send(line);
				}
				catch (Exception)
				{
				}
			}
		}

		internal void AddSocket(Action<string> send)
		{
			lock (sockets)
				sockets.Add(send);
		}

		internal void RemoveSocket(Action<string> send)
		{
			lock (sockets)
				sockets.Remove(send);
		}
	}
}
