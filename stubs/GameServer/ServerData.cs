// Stand-in for the game's server (not the real server): the files it serves, from stubs/GameServer/Data
// (copied beside the program as GameServerData/).
using System;
using System.IO;

namespace GameServerStandIn
{
	public class ServerData
	{
		public readonly string path;

		public ServerData(string path)
		{
			this.path = Path.GetFullPath(path);
		}

		public static string DefaultPath()
		{
			return Path.Combine(AppContext.BaseDirectory, "GameServerData");
		}

		/// <summary>
		/// Null when the file is missing or the name leaves the data folder.
		/// </summary>
		public byte[] Read(string name)
		{
			string file = Path.GetFullPath(Path.Combine(path, name));
			if (!file.StartsWith(path + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
				return null;
			return File.ReadAllBytes(file);
		}

		/// <summary>
		/// The version of a file as the client compares it: a number taken from its content (FNV-1a), so
		/// it changes whenever the file does; 0 when the file is missing.
		/// </summary>
		public int Version(string name)
		{
			byte[] bytes = Read(name);
			if (bytes == null)
				return 0;
			uint hash = 2166136261;
			foreach (byte b in bytes)
				hash = (hash ^ b) * 16777619;
			return (int)(hash % 1000000000) + 1;
		}
	}
}
