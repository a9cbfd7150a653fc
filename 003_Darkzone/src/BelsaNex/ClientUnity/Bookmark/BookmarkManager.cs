/*
 * Keeps each player's bookmarks in memory by unique id and mirrors every list to a JSON array
 * file. LoadBookmarksAsync marks the player Loading under the lock and queues Load, which
 * publishes the list and the Loaded state together. Until then GetBookmarks returns null, and
 * adding, removing and editing return false. Each change edits the shared list in place, then Save
 * rewrites the whole file on the calling thread.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;
using UnityEngine;

namespace BelsaNex.ClientUnity.Bookmark
{
	/// <summary>
	/// Each player's bookmarks, kept in a file of their own under the persistent data path. They are
	/// read on a worker thread by LoadBookmarksAsync, and written again on every change.
	/// </summary>
	public class BookmarkManager
	{
		/// <summary>
		/// A file with more entries is still loaded whole; only AddBookmark stops at this count.
		/// </summary>
		public static readonly int maxBookmarks = 100;

		private readonly object stateLock = new object();
		private readonly Dictionary<long, List<Bookmark>> bookmarks = new Dictionary<long, List<Bookmark>>();
		private readonly Dictionary<long, BookmarkLoadingState> states = new Dictionary<long, BookmarkLoadingState>();

		public void LoadBookmarksAsync ( IPlayer player )
		{
			if (player == null)
			{
				return;
			}
			long playerUid = player.GetUniqueId();
			lock (stateLock)
			{
				// The state is tested and set under one lock, so repeated calls start only one
				// read.
				if (GetState(playerUid) != BookmarkLoadingState.NotLoaded)
				{
					return;
				}
				states[playerUid] = BookmarkLoadingState.Loading;
			}
			string path = GetPath(playerUid);
			ThreadPool.QueueUserWorkItem(state => Load(playerUid, path));
		}

		private void Load ( long playerUid, string path )
		{
			List<Bookmark> loaded = new List<Bookmark>();
			try
			{
				if (File.Exists(path))
				{
					JsonData data = JsonMapper.ToObject(File.ReadAllText(path));
					for (int i = 0; i < data.Count; i++)
					{
						JsonData entry = data[i];
						string name = entry.Keys.Contains("name") && entry["name"] != null ? (string)entry["name"] : null;
						loaded.Add(new Bookmark((int)entry["x"], (int)entry["y"], name));
					}
				}
			}
			catch (System.Exception e)
			{
				// Any failure still ends Loaded, keeping the entries read before it; a bad third
				// entry leaves the first two.
				LogUtils.LogError("Unable to read bookmarks: " + e.Message);
			}
			// List and state are set together, so IsLoaded being true always comes with a list.
			lock (stateLock)
			{
				bookmarks[playerUid] = loaded;
				states[playerUid] = BookmarkLoadingState.Loaded;
			}
		}

		public bool IsLoaded ( IPlayer player )
		{
			lock (stateLock)
			{
				return player != null && GetState(player.GetUniqueId()) == BookmarkLoadingState.Loaded;
			}
		}

		public List<Bookmark> GetBookmarks ( IPlayer player )
		{
			lock (stateLock)
			{
				List<Bookmark> playerBookmarks;
				// Null for a null player, and until Load has finished.
				return player != null && bookmarks.TryGetValue(player.GetUniqueId(), out playerBookmarks) ? playerBookmarks : null;
			}
		}

		public long GetNumBookmarks ( IPlayer player )
		{
			List<Bookmark> playerBookmarks = GetBookmarks(player);
			return playerBookmarks != null ? playerBookmarks.Count : 0;
		}

		public bool ContainsBookmark ( IPlayer player, int x, int y )
		{
			return Find(GetBookmarks(player), x, y) >= 0;
		}

		/// <summary>
		/// Refused before the player's bookmarks are loaded, for a position already saved, and past
		/// maxBookmarks.
		/// </summary>
		public bool AddBookmark ( IPlayer player, Bookmark bookmark )
		{
			List<Bookmark> playerBookmarks = GetBookmarks(player);
			if (playerBookmarks == null || bookmark == null || Find(playerBookmarks, bookmark.x, bookmark.y) >= 0 || playerBookmarks.Count >= maxBookmarks)
			{
				return false;
			}
			playerBookmarks.Add(bookmark);
			Save(player, playerBookmarks);
			return true;
		}

		public bool RemoveBookmark ( IPlayer player, int x, int y )
		{
			List<Bookmark> playerBookmarks = GetBookmarks(player);
			// Find gives -1 for a null list, so a player whose bookmarks are not loaded gets false
			// here.
			int index = Find(playerBookmarks, x, y);
			if (index < 0)
			{
				return false;
			}
			playerBookmarks.RemoveAt(index);
			Save(player, playerBookmarks);
			return true;
		}

		public bool EditBookmark ( IPlayer player, Bookmark bookmark, string name )
		{
			List<Bookmark> playerBookmarks = GetBookmarks(player);
			// Contains compares references, as Bookmark has no Equals override, so only an
			// instance taken from GetBookmarks is accepted.
			if (playerBookmarks == null || !playerBookmarks.Contains(bookmark))
			{
				return false;
			}
			bookmark.name = name;
			Save(player, playerBookmarks);
			return true;
		}

		private BookmarkLoadingState GetState ( long playerUid )
		{
			BookmarkLoadingState state;
			return states.TryGetValue(playerUid, out state) ? state : BookmarkLoadingState.NotLoaded;
		}

		/// <summary>
		/// Returns the first match by position only; names are ignored, so two names cannot share a
		/// spot.
		/// </summary>
		private static int Find ( List<Bookmark> list, int x, int y )
		{
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].x == x && list[i].y == y)
					{
						return i;
					}
				}
			}
			return -1;
		}

		private void Save ( IPlayer player, List<Bookmark> list )
		{
			JsonData data = new JsonData();
			data.SetJsonType(JsonType.Array);
			foreach (Bookmark bookmark in list)
			{
				JsonData entry = new JsonData();
				entry["x"] = bookmark.x;
				entry["y"] = bookmark.y;
				// A null name is written as JSON null and read back as null.
				entry["name"] = bookmark.name;
				data.Add(entry);
			}
			File.WriteAllText(GetPath(player.GetUniqueId()), data.ToJson());
		}

		private static string GetPath ( long playerUid )
		{
			// E.g. player uid 42 gives bookmarks_42.json.
			return Path.Combine(Application.persistentDataPath, "bookmarks_" + playerUid + ".json");
		}
	}
}
