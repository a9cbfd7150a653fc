using System;
using System.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Common;
using UnityEngine;

namespace BelsaNex.ClientUnity.Data.WorldMap
{
	/// <summary>
	/// Loads the world map from the "WorldMap" text resource, in the form WorldMapExportFixer writes
	/// (columns, rows, then one tile id a line, column by column), on a worker thread. WorldMapInit
	/// is raised through the message queue once the map is set. A resource without content (no
	/// terrain art) gives a blank map the size of a realm.
	/// </summary>
	public class WorldMapCache
	{
		public static readonly string WorldMapResource = "WorldMap";

		private volatile bool loading;

		public event EventHandler WorldMapInit;

		public WorldMap WorldMap { get; private set; }

		public bool IsLoading ()
		{
			return loading;
		}

		public bool LoadWorldMap ()
		{
			if (loading)
			{
				return false;
			}
			TextAsset asset = Resources.Load<TextAsset>(WorldMapResource);
			if (asset == null)
			{
				return false;
			}
			string mapText = asset.text;
			loading = true;
			Thread thread = new Thread(() => Load(mapText));
			thread.IsBackground = true;
			thread.Start();
			return true;
		}

		private void Load ( string text )
		{
			try
			{
				WorldMap = Parse(text);
			}
			catch (Exception e)
			{
				LogUtils.LogError("Unable to read the world map: " + e.Message);
			}
			loading = false;
			if (WorldMap != null)
			{
				MessageQueue.Invoke(WorldMapInit, this);
			}
		}

		private static WorldMap Parse ( string text )
		{
			if (string.IsNullOrEmpty(text))
			{
				return new WorldMap(RealmController.RealmTotalSize, RealmController.RealmTotalSize, new int[RealmController.RealmTotalSize, RealmController.RealmTotalSize]);
			}
			FastStringReader reader = new FastStringReader(text);
			int columns = int.Parse(reader.ReadLine());
			int rows = int.Parse(reader.ReadLine());
			int[,] tiles = new int[columns, rows];
			for (int x = 0; x < columns; x++)
			{
				for (int y = 0; y < rows; y++)
				{
					tiles[x, y] = int.Parse(reader.ReadLine());
				}
			}
			return new WorldMap(columns, rows, tiles);
		}
	}
}
