/*
 * Adds Player extension methods that scan the player's marches, conversations and notifications,
 * and that check whether the player may capture territory. Notification values are read through
 * TryGetData, which passes the raw string to a parse delegate only when the key exists. Each query
 * returns early on its first match or failed check.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BaseNotification = MeltaTro.Data.BaseNotification;

namespace MeltaTro.Data
{
	public static class PlayerExtensions
	{
		/// <summary>
		/// Returns true as soon as any march has a hostile intent; a null player or an empty march
		/// list gives false.
		/// </summary>
		public static bool HasHostileDeployments(this Player player)
		{
			if (player == null)
			{
				return false;
			}

			List<March> deployments = player.GetMarches();
			if (deployments == null || deployments.Count == 0)
			{
				return false;
			}

			int count = deployments.Count;
			for (int i = 0; i < count; ++i)
			{
				March deployment = deployments[i];
				if (MarchUtils.IsHostileIntent(deployment.Intent))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Picks the conversation whose latest message has the greatest SentTime. Ties keep the
		/// earlier conversation because the comparison is strict. Conversations without messages
		/// are logged and skipped, so if none has messages the first one is returned.
		/// </summary>
		public static Conversation GetMostRecentConversation(this Player player)
		{
			List<Conversation> conversations = player.conversations;
			if (conversations == null || conversations.Count == 0)
			{
				return null;
			}

			Conversation mostRecentConversation = player.conversations[0];
			// Seeds from the first conversation; if it has no messages, mostRecentMessage is null
			// and the first conversation with messages replaces it.
			Message mostRecentMessage = mostRecentConversation.GetMostRecentMessage();

			for (int i = 0; i < conversations.Count; ++i)
			{
				Conversation conversation = conversations[i];
				Message message = conversation.GetMostRecentMessage();
				if (message == null)
				{
					LogUtils.LogError("Conversation with [" + conversation.Target + "] has no messages!");
					continue;
				}

				if (mostRecentMessage == null || message.SentTime > mostRecentMessage.SentTime)
				{
					mostRecentConversation = conversation;
					mostRecentMessage = message;
				}
			}

			return mostRecentConversation;
		}

		/// <summary>
		/// Finds a "social" invite notification for this alliance; a missing "source" value is not
		/// treated as an invite.
		/// </summary>
		public static BelsaNex.ClientUnity.Data.Notification GetInviteNotification(this Player player, long allianceUid)
		{
			List<BelsaNex.ClientUnity.Data.Notification> notifications = player.GetNotifications();
			for (int i = 0; i < notifications.Count; ++i)
			{
				BelsaNex.ClientUnity.Data.Notification notification = notifications[i];
				if (notification.Subtype.Equals("social"))
				{
					string source = notification.GetData("source");
					if ("invite".Equals(source))
					{
						// A missing alliance_uid parses as the default 0, so such a notification
						// matches only an allianceUid of 0. A non-numeric value makes long.Parse
						// throw.
						long _allianceUid = ParseLong(notification, "alliance_uid");
						if(_allianceUid == allianceUid)
						{
							return notification;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns default(T) when the key is absent, without calling parseFunc.
		/// </summary>
		private static T TryGetData<T>(BelsaNex.ClientUnity.Data.Notification notification, string key, BaseNotification.ParseData<T> parseFunc)
		{
			string value = notification.GetData(key);
			if (value != null)
			{
				return parseFunc.Invoke(value);
			}
			return default(T);
		}

		private static bool ParseBoolean(BelsaNex.ClientUnity.Data.Notification notification, string key)
		{
			// Only the exact string "1" reads as true.
			return TryGetData<bool>(notification, key, (value) => (value.Equals("1")));
		}

		private static long ParseLong(BelsaNex.ClientUnity.Data.Notification notification, string key)
		{
			return TryGetData<long>(notification, key, long.Parse);
		}

		/// <summary>
		/// Every check must pass: the realm id is set, that realm is the home realm, a realm cache
		/// entry exists, and its realm is known and not shut down.
		/// </summary>
		public static bool CanCaptureTerritory(this Player player)
		{
			if (player == null)
			{
				return false;
			}

			//if a dummy or when logging in
			if (player.realmUID.HasUniqueId() == false)
			{
				return false;
			}

			//+if not on home realm
			if (player.realmUID.GetUniqueId() != player.HomeRealm)
			{
				return false;
			}

			RealmCache realmCache = RealmController.Get().GetRealmCache(player.realmUID.GetUniqueId());
			if (realmCache == null)
			{
				return false;
			}

			//+if home realm is not known
			Realm realm = realmCache.Realm;
			if (realm == null || realm.Shutdown)
			{
				return false;
			}

			return true;
		}
	}
}
