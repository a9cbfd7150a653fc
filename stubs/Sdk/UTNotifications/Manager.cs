// Stand-in for the UTNotifications plug-in (UTNotifications.Manager, Button, JSONNode): scheduled
// local notifications are kept in memory, one an id, until cancelled; none is shown.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace UTNotifications
{
	public class Button
	{
	}

	public sealed class ScheduledNotification
	{
		public int Id;
		public string Title;
		public string Text;
		public DateTime TriggerAtUtc;
		public IDictionary<string, string> UserData;
		public string Profile;
		public int BadgeNumber;
	}

	public class Manager
	{
		public static Manager Instance { get; } = new Manager();

		private readonly Dictionary<int, ScheduledNotification> scheduled = new Dictionary<int, ScheduledNotification>();

		/// <summary>The notifications waiting to be shown, for tests to read.</summary>
		public IEnumerable<ScheduledNotification> ScheduledNotifications { get { return scheduled.Values; } }

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData,
			string notificationProfile, int badgeNumber = -1, ICollection<Button> buttons = null)
		{
			scheduled[id] = new ScheduledNotification
			{
				Id = id,
				Title = title,
				Text = text,
				TriggerAtUtc = DateTime.UtcNow.AddSeconds(Math.Max(0, triggerInSeconds)),
				UserData = userData,
				Profile = notificationProfile,
				BadgeNumber = badgeNumber
			};
		}

		public void CancelNotification(int id)
		{
			scheduled.Remove(id);
		}

		public void CancelAllNotifications()
		{
			scheduled.Clear();
		}
	}

	/// <summary>A parsed JSON value, as the plug-in's JSON.Parse gives it.</summary>
	public class JSONNode
	{
		private readonly JsonNode node;

		private JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public static JSONNode Parse(string aJSON)
		{
			return string.IsNullOrEmpty(aJSON) ? null : new JSONNode(JsonNode.Parse(aJSON));
		}

		public override string ToString()
		{
			return node == null ? "null" : node.ToJsonString();
		}
	}
}
