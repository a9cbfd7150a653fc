// Stand-in for the game's server (not the real server): the chat commands. The server keeps the chats of
// each channel (a realm's, by the realm's "channel" in realm.json; an alliance's, by the alliance's uid, its
// channel), the player's conversations and blocked players (in the player's state, as /player/load gives
// them), looks up the other players it knows (realm.json's), and answers in the form the
// client's chat tasks read. No machine translator stands behind /channel/translate: the translation it
// keeps for a language is the chat's own text.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServerStandIn.Commands
{
	public class ChatCommands : ICommandModule
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) these commands answer.
		private const int LookupNotFound = 10030;
		private const int AllianceRequired = 10129;
		private const int AllianceLowRankError = 10138;
		private const int ContentMaxLength = 200;
		private const int DefaultConversationLimit = 50;
		private const int DisplayRegular = 0;
		private const int DisplayAlert = 1;
		private const int DisplaySystem = 2;

		// The chats of each channel, oldest first.
		private readonly Dictionary<long, List<JsonData>> channels = new Dictionary<long, List<JsonData>>();
		private bool loaded;

		public void Register(CommandTable table)
		{
			table.Add("/realm/chat_poll", RealmPoll);
			table.Add("/alliance/chat_poll", AlliancePoll);
			table.Add("/realm/chat", RealmChat);
			table.Add("/alliance/chat", c => AllianceChat(c, DisplayRegular));
			table.Add("/alliance/chat_alert", c => AllianceChat(c, DisplayAlert));
			table.Add("/alliance/chat_notification", ShareNotification);
			table.Add("/channel/translate", Translate);
			table.Add("/player/message", SendMessage);
			table.Add("/player/mark_conversation_read", MarkConversationRead);
			table.Add("/player/delete_conversation", DeleteConversation);
			table.Add("/player/block", Block);
			table.Add("/player/unblock", Unblock);
			table.Add("/player/lookup", Lookup);
		}

		// ---- channels

		/// <summary>
		/// The chats realm.json seeds ("chat": each with the "channel" it was said in).
		/// </summary>
		private void Load(CommandContext c)
		{
			if (loaded)
				return;
			loaded = true;
			JsonData realm = c.State.ReadJson("realm.json");
			if (realm == null || !realm.ContainsKey("chat"))
				return;
			foreach (JsonData seed in realm["chat"])
			{
				JsonData chat = JsonMapper.ToObject(seed.ToJson());
				long channel = Long(chat, "channel");
				chat.Remove("channel");
				Channel(channel).Add(chat);
			}
		}

		private List<JsonData> Channel(long uid)
		{
			List<JsonData> chats;
			if (!channels.TryGetValue(uid, out chats))
				channels[uid] = chats = new List<JsonData>();
			return chats;
		}

		private static long RealmChannel(CommandContext c, long realmUid)
		{
			JsonData realm = c.State.ReadJson("realm.json");
			if (realm != null && realm.ContainsKey("realms"))
			{
				foreach (JsonData entry in realm["realms"])
				{
					if (Long(entry, "uid") == realmUid)
						return Long(entry, "channel");
				}
			}
			throw new CommandException(LookupNotFound, "No realm " + realmUid);
		}

		private static long AllianceChannel(CommandContext c)
		{
			long alliance = Long(c.Player, "alliance", -1);
			if (alliance < 0)
				throw new CommandException(AllianceRequired, "Not in an alliance");
			return alliance;
		}

		/// <summary>
		/// The chats after last_id, at most limit of them (the newest), as ChatPollTask reads them: data.chat, and
		/// data.uid the realm's or the alliance's uid.
		/// </summary>
		private JsonData Poll(CommandContext c, long channel, long uid)
		{
			Load(c);
			long lastId = c.LongParam("last_id");
			int limit = (int)c.LongParam("limit");
			List<JsonData> chats = Channel(channel).FindAll(chat => Long(chat, "id") > lastId);
			if (limit >= 0 && chats.Count > limit)
				chats = chats.GetRange(chats.Count - limit, limit);
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (JsonData chat in chats)
				list.Add(chat);
			c.Data["uid"] = uid;
			c.Data["chat"] = list;
			return null;
		}

		private JsonData RealmPoll(CommandContext c)
		{
			long realmUid = c.LongParam("realm_uid");
			return Poll(c, RealmChannel(c, realmUid), realmUid);
		}

		private JsonData AlliancePoll(CommandContext c)
		{
			long alliance = AllianceChannel(c);
			return Poll(c, alliance, alliance);
		}

		/// <summary>
		/// Keeps the player's chat in the channel and answers its id and content (data.id, data.content), as
		/// ChatMessageTask reads them.
		/// </summary>
		private JsonData Say(CommandContext c, long channel, int display, string content)
		{
			Load(c);
			List<JsonData> chats = Channel(channel);
			JsonData chat = new JsonData();
			chat["id"] = chats.Count > 0 ? Long(chats[chats.Count - 1], "id") + 1 : 1;
			chat["display"] = display;
			chat["sender"] = Long(c.Player, "uid");
			chat["sender_name"] = Str(c.Player, "name");
			chat["sent_ts"] = Answer.Now();
			chat["content"] = content;
			chat["language"] = Str(c.Player, "language") ?? "en-US";
			string rank = Rank(c);
			if (rank != null)
				chat["alliance_rank_subtype"] = rank;
			chats.Add(chat);
			c.Data["id"] = chat["id"];
			c.Data["content"] = content;
			return null;
		}

		private static string Content(CommandContext c)
		{
			string content = c.Param("chat");
			if (content.Length == 0 || content.Length > ContentMaxLength)
				throw new CommandException(Answer.InvalidRequest, "Chat must be 1 to " + ContentMaxLength + " characters");
			return content;
		}

		private JsonData RealmChat(CommandContext c)
		{
			long realmUid = c.LongParam("realm_uid");
			if (realmUid != Long(c.Player, "realm"))
				throw new CommandException(Answer.InvalidRequest, "Not the player's realm: " + realmUid);
			return Say(c, RealmChannel(c, realmUid), DisplayRegular, Content(c));
		}

		/// <summary>
		/// An alert takes the rank's "chat_alert" permission (molds.json alliance_rank).
		/// </summary>
		private JsonData AllianceChat(CommandContext c, int display)
		{
			long alliance = AllianceChannel(c);
			string content = Content(c);
			if (display == DisplayAlert && !HasPermission(c, Rank(c), "chat_alert"))
				throw new CommandException(AllianceLowRankError, "The rank may not alert");
			return Say(c, alliance, display, content);
		}

		/// <summary>
		/// The notification goes to the alliance's chat as a system chat: its subtype and its data (id and
		/// the key/value pairs), the form ComponentMessageChat reads.
		/// </summary>
		private JsonData ShareNotification(CommandContext c)
		{
			long alliance = AllianceChannel(c);
			long id = c.LongParam("notification_id");
			JsonData notification = null;
			if (c.Player.ContainsKey("notifications"))
			{
				foreach (JsonData entry in c.Player["notifications"])
				{
					if (Long(entry, "id") == id)
						notification = entry;
				}
			}
			if (notification == null)
				throw new CommandException(LookupNotFound, "No notification " + id);
			JsonData data = new JsonData();
			data["id"] = id;
			foreach (JsonData pair in notification["data"])
				data[(string)pair["key"]] = pair["value"];
			JsonData content = new JsonData();
			content["subtype"] = notification["subtype"];
			content["data"] = data;
			return Say(c, alliance, DisplaySystem, content.ToJson());
		}

		/// <summary>
		/// The chat with its translation into the language (the chat's own text: no translator here), as
		/// ChatTranslateTask reads it from data.
		/// </summary>
		private JsonData Translate(CommandContext c)
		{
			Load(c);
			long channel = c.LongParam("channel_uid");
			long chatId = c.LongParam("chat_id");
			string language = c.Param("language");
			List<JsonData> chats;
			JsonData chat = channels.TryGetValue(channel, out chats) ? chats.Find(entry => Long(entry, "id") == chatId) : null;
			if (chat == null)
				throw new CommandException(LookupNotFound, "No chat " + chatId + " in channel " + channel);
			if (Str(chat, "language") != language)
			{
				if (!chat.ContainsKey("translations"))
				{
					chat["translations"] = new JsonData();
					chat["translations"].SetJsonType(JsonType.Array);
				}
				bool known = false;
				foreach (JsonData translation in chat["translations"])
					known |= Str(translation, "language") == language;
				if (!known)
				{
					JsonData translation = new JsonData();
					translation["language"] = language;
					translation["content"] = chat["content"];
					chat["translations"].Add(translation);
				}
			}
			foreach (string key in chat.Keys)
				c.Data[key] = chat[key];
			return null;
		}

		// ---- conversations

		private static JsonData List(JsonData player, string key)
		{
			if (!player.ContainsKey(key) || !player[key].IsArray)
			{
				JsonData list = new JsonData();
				list.SetJsonType(JsonType.Array);
				player[key] = list;
			}
			return player[key];
		}

		private static int IndexOf(JsonData list, long target)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (Long(list[i], "target") == target)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Keeps the message in the conversation with the target (a new one when none, named from the
		/// players the server knows) and answers its content (data.content), as ChatMessageTask reads it.
		/// </summary>
		private JsonData SendMessage(CommandContext c)
		{
			long target = c.LongParam("target_uid");
			string content = Content(c);
			long uid = Long(c.Player, "uid");
			if (target == uid)
				throw new CommandException(Answer.InvalidRequest, "A message to oneself");
			JsonData conversations = List(c.Player, "conversations");
			int index = IndexOf(conversations, target);
			JsonData conversation;
			if (index < 0)
			{
				JsonData other = FindPlayer(c, target);
				if (other == null)
					throw new CommandException(LookupNotFound, "No player " + target);
				conversation = new JsonData();
				conversation["type"] = "conversation";
				conversation["subtype"] = "conversation";
				conversation["target"] = target;
				conversation["limit"] = DefaultConversationLimit;
				conversation["created_ts"] = Answer.Now();
				conversation["_target_name"] = Str(other, "name");
				conversation["_target_icon"] = (int)Long(other, "icon", 0);
				conversation["messages"] = new JsonData();
				conversation["messages"].SetJsonType(JsonType.Array);
				conversations.Add(conversation);
			}
			else
			{
				conversation = conversations[index];
			}

			JsonData message = new JsonData();
			message["type"] = "message";
			message["subtype"] = "message";
			message["sender"] = uid;
			message["target"] = target;
			message["content"] = content;
			message["language"] = Str(c.Player, "language") ?? "en-US";
			message["sent_ts"] = Answer.Now();
			message["read"] = true;
			JsonData messages = List(conversation, "messages");
			messages.Add(message);
			int limit = (int)Long(conversation, "limit", DefaultConversationLimit);
			while (messages.Count > limit)
				messages = Drop(conversation, "messages", 0);
			c.Data["content"] = content;
			return null;
		}

		private static JsonData Conversation(CommandContext c)
		{
			long target = c.LongParam("target_uid");
			JsonData conversations = List(c.Player, "conversations");
			int index = IndexOf(conversations, target);
			if (index < 0)
				throw new CommandException(LookupNotFound, "No conversation with " + target);
			return conversations[index];
		}

		private static JsonData MarkConversationRead(CommandContext c)
		{
			foreach (JsonData message in List(Conversation(c), "messages"))
				message["read"] = true;
			return null;
		}

		private static JsonData DeleteConversation(CommandContext c)
		{
			Conversation(c);
			Drop(c.Player, "conversations", IndexOf(c.Player["conversations"], c.LongParam("target_uid")));
			return null;
		}

		// ---- blocked players

		private JsonData Block(CommandContext c)
		{
			long target = c.LongParam("target_uid");
			JsonData blocked = List(c.Player, "blocked_players");
			if (target == Long(c.Player, "uid") || IndexOf(blocked, target) >= 0)
				throw new CommandException(Answer.InvalidRequest, "Can't block " + target);
			JsonData other = FindPlayer(c, target);
			if (other == null)
				throw new CommandException(LookupNotFound, "No player " + target);
			JsonData config = c.State.ReadJson("config.json");
			if (config != null && config.ContainsKey("blocked_player_limit") && blocked.Count >= Long(config, "blocked_player_limit"))
				throw new CommandException(Answer.InvalidRequest, "Blocked player limit reached");
			JsonData entry = new JsonData();
			entry["type"] = "blocked_player";
			entry["subtype"] = "blocked_player";
			entry["target"] = target;
			entry["blocked_ts"] = Answer.Now();
			entry["_target_name"] = Str(other, "name");
			entry["_target_icon"] = (int)Long(other, "icon", 0);
			blocked.Add(entry);
			return null;
		}

		private static JsonData Unblock(CommandContext c)
		{
			long target = c.LongParam("target_uid");
			int index = IndexOf(List(c.Player, "blocked_players"), target);
			if (index < 0)
				throw new CommandException(Answer.InvalidRequest, "Not blocked: " + target);
			Drop(c.Player, "blocked_players", index);
			return null;
		}

		/// <summary>
		/// Another player (a chat's sender, a conversation's target), as PlayerLookupTask reads it from
		/// data.result: the player as the server knows it (PlayerMold keys).
		/// </summary>
		private static JsonData Lookup(CommandContext c)
		{
			long uid = c.LongParam("lookup_uid");
			if (uid == Long(c.Player, "uid"))
				return c.Player;
			JsonData member = AllianceCommands.DescribeMember(c.State, uid);
			if (member != null)
				return member;
			JsonData other = FindPlayer(c, uid);
			if (other == null)
				throw new CommandException(LookupNotFound, "No player " + uid);
			JsonData player = JsonMapper.ToObject(other.ToJson());
			if (!player.ContainsKey("type"))
				player["type"] = "player";
			return player;
		}

		// ---- helpers

		/// <summary>
		/// A player the server knows besides the current one (realm.json's), null when none.
		/// </summary>
		private static JsonData FindPlayer(CommandContext c, long uid)
		{
			JsonData world = c.State.ReadJson("realm.json");
			if (world != null && world.ContainsKey("players"))
				foreach (JsonData player in world["players"])
					if (Long(player, "uid") == uid)
						return player;
			return null;
		}

		private static string Rank(CommandContext c)
		{
			JsonData rank = c.Player.ContainsKey("alliance_rank") ? c.Player["alliance_rank"] : null;
			return rank != null && rank.IsObject ? Str(rank, "subtype") : null;
		}

		private static bool HasPermission(CommandContext c, string rank, string permission)
		{
			JsonData molds = c.State.ReadJson("molds.json");
			if (rank == null || molds == null || !molds.ContainsKey("alliance_rank"))
				return false;
			JsonData ranks = molds["alliance_rank"]["subtypes"];
			if (!ranks.ContainsKey(rank) || !ranks[rank].ContainsKey("permissions"))
				return false;
			foreach (JsonData entry in ranks[rank]["permissions"])
			{
				if (Str(entry, "subtype") == permission)
					return true;
			}
			return false;
		}

		/// <summary>
		/// LitJson's arrays can't remove an element: the list under the key is made anew without it.
		/// </summary>
		private static JsonData Drop(JsonData owner, string key, int index)
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			JsonData old = owner[key];
			for (int i = 0; i < old.Count; i++)
			{
				if (i != index)
					list.Add(old[i]);
			}
			owner[key] = list;
			return list;
		}

		private static long Long(JsonData data, string key, long fallback = 0)
		{
			if (data == null || !data.IsObject || !data.ContainsKey(key) || data[key] == null)
				return fallback;
			JsonData value = data[key];
			if (value.IsLong)
				return (long)value;
			if (value.IsInt)
				return (int)value;
			long parsed;
			return value.IsString && long.TryParse((string)value, out parsed) ? parsed : fallback;
		}

		private static string Str(JsonData data, string key)
		{
			return data != null && data.IsObject && data.ContainsKey(key) && data[key] != null && data[key].IsString ? (string)data[key] : null;
		}
	}
}
