// Stand-in for the game's server (not the real server): the player's notifications (kept in the player's
// state as player.json's "notifications" array, in the form the client's Notification.ParseNotification reads,
// and sent on the game socket as they are made) and the push settings of the player's active device.
using LitJson;

namespace GameServerStandIn.Commands
{
	public class NotificationCommands : ICommandModule
	{
		// The client's NotificationCategory values (the order of its enum).
		private const int CategoryAlliance = 0;
		private const int CategoryGeneral = 1;
		private const int CategoryProgress = 2;
		private const int CategoryHostile = 3;
		private const int CategoryPassive = 4;

		// The client's MarchIntent values that MarchUtils.IsHostileIntent counts as hostile.
		private static readonly int[] HostileIntents = { 0, 1, 2, 3, 4, 5, 9, 12, 13, 14, 15 };

		public void Register(CommandTable table)
		{
			table.Add("/player/mark_notifications_read", MarkNotificationsRead);
			table.Add("/player/set_push_preferences", SetPushPreferences);
			table.Add("/player/enable_push", context => SetPushEnabled(context, true));
			table.Add("/player/disable_push", context => SetPushEnabled(context, false));
		}

		/// <summary>
		/// Marks read every notification of the category (the category the client computes).
		/// </summary>
		private static JsonData MarkNotificationsRead(CommandContext context)
		{
			int category = (int)context.LongParam("notification_category");
			JsonData notifications = Notifications(context.Player);
			for (int i = 0; i < notifications.Count; i++)
			{
				if (Category(notifications[i]) == category)
					notifications[i]["read"] = true;
			}
			return null;
		}

		private static JsonData SetPushPreferences(CommandContext context)
		{
			ActiveDevice(context.Player)["push_preferences"] = context.LongParam("push_preferences");
			return null;
		}

		private static JsonData SetPushEnabled(CommandContext context, bool enabled)
		{
			ActiveDevice(context.Player)["push_enabled"] = enabled;
			return null;
		}

		/// <summary>
		/// Makes a notification of the subtype ("march", "misc", "progress", "social", "alliance") from the values
		/// (a JSON object, its "source" among them), keeps it in the player's state and sends it on the game
		/// socket as a "player_notification" event ("alliance_notification" for the alliance's).
		/// </summary>
		public static JsonData Send(ServerState state, string subtype, JsonData values)
		{
			JsonData notification = new JsonData();
			JsonData packet = new JsonData();
			lock (state.Lock)
			{
				JsonData notifications = Notifications(state.Player);
				long id = 1;
				for (int i = 0; i < notifications.Count; i++)
					id = System.Math.Max(id, (long)notifications[i]["id"] + 1);

				notification["id"] = id;
				notification["subtype"] = subtype;
				notification["sent_ts"] = Answer.Now();
				notification["read"] = false;
				JsonData data = new JsonData();
				data.SetJsonType(JsonType.Array);
				foreach (string key in values.Keys)
				{
					JsonData entry = new JsonData();
					entry["key"] = key;
					// Every value is text; a flag is "1" or "0", as the client's ParseBoolean reads it.
					JsonData value = values[key];
					entry["value"] = value.IsString ? (string)value : value.IsBoolean ? ((bool)value ? "1" : "0") : value.ToJson();
					data.Add(entry);
				}
				notification["data"] = data;
				notifications.Add(notification);

				JsonData eventData = new JsonData();
				eventData["id"] = id;
				eventData["notification"] = notification;
				packet["type"] = subtype == "alliance" ? "alliance_notification" : "player_notification";
				packet["data"] = eventData;
			}
			state.Push(packet);
			return notification;
		}

		public static JsonData Notifications(JsonData player)
		{
			if (!player.Keys.Contains("notifications"))
			{
				JsonData list = new JsonData();
				list.SetJsonType(JsonType.Array);
				player["notifications"] = list;
			}
			return player["notifications"];
		}

		private static JsonData ActiveDevice(JsonData player)
		{
			if (player.Keys.Contains("devices"))
			{
				JsonData devices = player["devices"];
				for (int i = 0; i < devices.Count; i++)
				{
					if (devices[i].Keys.Contains("active") && (bool)devices[i]["active"])
						return devices[i];
				}
			}
			throw new CommandException(Answer.InvalidRequest, "No active device");
		}

		/// <summary>
		/// As the client's Notification.CalculateCategory: by subtype, a march by whether its intent is hostile.
		/// </summary>
		public static int Category(JsonData notification)
		{
			switch ((string)notification["subtype"])
			{
				case "alliance":
					return CategoryAlliance;
				case "progress":
					return CategoryProgress;
				case "march":
					string intent = Value(notification, "intent");
					if (intent != null && System.Array.IndexOf(HostileIntents, int.Parse(intent)) >= 0)
						return CategoryHostile;
					return CategoryPassive;
				default:
					return CategoryGeneral;
			}
		}

		/// <summary>
		/// The value of a key of the notification's data, null when it has none.
		/// </summary>
		private static string Value(JsonData notification, string key)
		{
			JsonData data = notification["data"];
			for (int i = 0; i < data.Count; i++)
			{
				if ((string)data[i]["key"] == key)
					return (string)data[i]["value"];
			}
			return null;
		}
	}
}
