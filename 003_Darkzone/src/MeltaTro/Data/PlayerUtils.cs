/*
 * Reads per-session limits and currency names from the current server config, and offers helpers
 * to edit a cached player, grant titles and filter friends. Each config getter has a fallback, but
 * the fallbacks differ. The limit getters return 0 with no config and -1 when the key is missing.
 * The conversation limit and the currency names use the same default in both cases. The friend
 * helpers share one default validator and also accept a caller-supplied one.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public static class PlayerUtils
	{
		public static int GetBlockedPlayerLimit()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			// Gives 0 without a server config and -1 when the config lacks the key.
			int value = (serverConfig != null) ? serverConfig.GetInteger("blocked_player_limit", -1) : 0;

			return value;
		}

		/// <summary>
		/// Used both when the config is missing and when it lacks the key.
		/// </summary>
		private const int ConversationLimit = 15;

		public static int GetConversationLimit()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			int value = (serverConfig != null) ? serverConfig.GetInteger("conversation_limit", ConversationLimit) : ConversationLimit;

			return value;
		}

		public static int GetNotificationLimit()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			int value = (serverConfig != null) ? serverConfig.GetInteger("notification_limit", -1) : 0;

			return value;
		}

		public static int GetCacheLimit()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			int value = (serverConfig != null) ? serverConfig.GetInteger("cache_limit", -1) : 0;

			return value;
		}

		public static int GetNapAllianceLimit()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			int value = (serverConfig != null) ? serverConfig.GetInteger("nap_alliance_limit", -1) : 0;

			return value;
		}

		public static int[] GetShelterTimes()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			// Null when there is no config or no "shelter_times" entry.
			int[] value = (serverConfig != null) ? serverConfig.GetIntegerArray("shelter_times", null) : null;

			return value;
		}

		public static string GetPremiumCurrency()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			// Falls back to "currency1"; FriendUtils compares currency subtypes against this
			// value.
			string value = (serverConfig != null) ? serverConfig.GetString("premium_currency", "currency1") : "currency1";

			return value;
		}

		public static string GetSpinCurrency()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			string value = (serverConfig != null) ? serverConfig.GetString("spin_currency", "currency2") : "currency2";
 			return value;
		}

		public static string GetAllianceCurrency()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			string value = (serverConfig != null) ? serverConfig.GetString("alliance_currency", "currency8") : "currency8";
			return value;
		}

		/// <summary>
		/// Runs modifyFunc only when a session exists and the player is both in the cache and
		/// loaded, and returns whether it ran. An uncached player is left untouched.
		/// </summary>
		public static bool ModifyCachedPlayer(long playerUid, Action<Player> modifyFunc)
		{
			GameSession gameSession = GameSession.GetCurrentSession();
			if (gameSession != null && gameSession.GetPlayerCache().HasContainer(playerUid))
			{
				PlayerContainer playerContainer = gameSession.GetPlayerCache().GetContainer(playerUid);
				if (playerContainer.HasPlayerCached())
				{
					Player player = playerContainer.LookupPlayer();
					modifyFunc.Invoke(player);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The overloads chain from subtype to mold to Title. A subtype with no mold is logged and
		/// nothing is granted.
		/// </summary>
		public static void GrantTitle(Player player, string titleSubtype, long allianceUid)
		{
			TitleMold titleMold = MoldManager.Get().GetMold<TitleMold>(titleSubtype);
			if (titleMold == null)
			{
				LogUtils.LogError("Unable to grant title as it's missing: " + titleSubtype);
				return;
			}
			GrantTitle(player, titleMold, allianceUid);
		}

		public static void GrantTitle(Player player, TitleMold titleMold, long allianceUid)
		{
			GrantTitle(player, (Title)titleMold, allianceUid);
		}

		/// <summary>
		/// Stamps the current server time and the granting alliance, sets GrantedByPlayer to -1,
		/// then assigns the title to the player.
		/// </summary>
		public static void GrantTitle(Player player, Title title, long allianceUid)
		{
			title.GrantedTime = TimerManager.GetServerTimeSeconds();
			title.GrantedByAlliance = allianceUid;
			title.GrantedByPlayer = -1L;
			player.Title = title;
		}

		/// <summary>
		/// By default a friend is valid when its platform id field is non-empty.
		/// </summary>
		public static Func<Friend, bool> GetFriendValidator()
		{
			return (friend) =>
			{
				return string.IsNullOrEmpty(friend.FacebookId) == false;
			};
		}

		public static bool HasValidFriends(Player player)
		{
			return HasValidFriends(player, GetFriendValidator());
		}

		/// <summary>
		/// A null validator throws NullReferenceException explicitly; a null player gives false.
		/// </summary>
		public static bool HasValidFriends(Player player, Func<Friend, bool> friendValidator)
		{
			if (friendValidator == null)
			{
				throw new NullReferenceException("No friendValidator provided"); ;
			}

			if (player == null)
			{
				return false;
			}

			int count = player.friends.Count;
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					Friend friend = player.friends[i];
					if (friendValidator.Invoke(friend))
					{
						return true;
					}
				}
			}

			return false;
		}

		public static int CountValidFriends(Player player)
		{
			return CountValidFriends(player, GetFriendValidator());
		}

		/// <summary>
		/// Same null rules as HasValidFriends, with 0 for a null player.
		/// </summary>
		public static int CountValidFriends(Player player, Func<Friend, bool> friendValidator)
		{
			if (friendValidator == null)
			{
				throw new NullReferenceException("No friendValidator provided"); ;
			}

			if (player == null)
			{
				return 0;
			}

			int count = player.friends.Count;
			int validFriendCount = 0;
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					Friend friend = player.friends[i];
					if (friendValidator.Invoke(friend))
					{
						validFriendCount++;
					}
				}
			}

			return validFriendCount;
		}

		public static List<Friend> GetValidFriends(Player player)
		{
			return GetValidFriends(player, GetFriendValidator());
		}

		/// <summary>
		/// Counts first so the list is allocated at its exact size, then filters again, calling the
		/// validator twice per friend. Returns null rather than an empty list when the player is
		/// null or no friend passes.
		/// </summary>
		public static List<Friend> GetValidFriends(Player player, Func<Friend, bool> friendValidator)
		{
			if (friendValidator == null)
			{
				throw new NullReferenceException("No friendValidator provided"); ;
			}

			if (player == null)
			{
				return null;
			}

			int validFriendCount = CountValidFriends(player, friendValidator);
			if (validFriendCount == 0)
			{
				return null;
			}

			List<Friend> validFriends = new List<Friend>(validFriendCount);

			int count = player.friends.Count;
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					Friend friend = player.friends[i];
					if (friendValidator.Invoke(friend))
					{
						validFriends.Add(friend);
					}
				}
			}

			return validFriends;
		}

	}
}
