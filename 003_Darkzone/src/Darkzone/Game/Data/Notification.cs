/*
 * Holds a server notification as parallel key and value string arrays, plus an id, a send time, a
 * read flag and a derived category. ParseNotifications turns a JSON array into a list by calling
 * ParseNotification on each element, which reads subtype, sent_ts, read, id and a data array of
 * key/value objects. ParseChatNotification instead copies every top-level field of one object.
 * Each parser fills the arrays through SetData and only then calls SetCategory, since a march
 * notification's category depends on its intent entry. Lookups by key scan the arrays
 * case-insensitively.
 */
using System;
using System.Text;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Net.Notifications;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class Notification : BelsaNex.ClientUnity.Data.GameData, INotification
	{
		public string[] keys;
		public string[] values;

		/// <summary>
		/// Cached by SetCategory and stays at its default value until SetCategory runs.
		/// </summary>
		private NotificationCategory category;

        public Notification(string type, string subtype) : base(type, subtype)
        {
        }

        public long SentTime
        {
            get;
            set;
        }

        public long Id
        {
            get;
            set;
        }

        public bool Read
        {
            get;
            set;
        }

        /// <summary>
        /// Reads go through GetData. Writes replace the value of the first key that matches
        /// case-insensitively and do nothing for a null or absent key, so this indexer never adds
        /// entries.
        /// </summary>
        public string this[string key]
		{
			get { return GetData(key); }
			set
			{
				if (key == null) return;
				int length = keys.Length;
				for (int i = 0; i < length; i++)
				{
					string currentKey = keys[i];
					if (key.Equals(currentKey, StringComparison.OrdinalIgnoreCase))
					{
						values[i] = value;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the key, not the value, at a position; pair it with this[key] to walk all
		/// entries.
		/// </summary>
		public string this[int index]
		{
			get
			{
				if (index < 0 || index >= keys.Length)
				{
					throw new IndexOutOfRangeException("Keys index is out of range: " + index + " length: " + keys.Length);
				}
				return keys[index];
			}
		}

		public int Count()
		{
			return keys.Length;
		}

		/// <summary>
		/// Linear scan that returns the value at the first case-insensitive key match, so "Intent"
		/// finds "intent"; returns null when nothing matches.
		/// </summary>
		public string GetData(string key)
		{
			if (key == null) return null;
			int length = keys.Length;
			for (int i = 0; i < length; i++)
			{
				string currentKey = keys[i];
				if (key.Equals(currentKey, StringComparison.OrdinalIgnoreCase))
				{
					return values[i];
				}
			}
			return null;
		}

		public void SetData(string[] keys, string[] values)
		{
			// The arrays are stored before the checks, so passing null clears any earlier arrays,
			// and mismatched lengths are logged but still kept.
			this.keys = keys;
			this.values = values;
			if (keys == null || values == null)
			{
				LogUtils.LogWarning("Unable to set data");
				return;
			}
			if (keys.Length != values.Length)
			{
				LogUtils.LogError("Keys array did not match values array: " + keys.Length + ", " + values.Length);
			}
		}

		public NotificationCategory GetCategory()
		{
			return category;
		}

		public void SetCategory()
		{
			category = CalculateCategory();
		}

		private NotificationCategory CalculateCategory()
		{
			switch (Subtype)
			{
			case "alliance":
				return NotificationCategory.Alliance;
			case "progress":
				return NotificationCategory.Progress;
			case "march":
				// Intent is stored as a numeric string; e.g. "2" becomes long 2, then MarchIntent
				// 2, and MarchUtils decides whether it is hostile or passive. A non-numeric string
				// makes long.Parse throw.
				string intentString = GetData("intent");
				if (intentString != null)
				{
					MarchIntent intent = (MarchIntent)(int)long.Parse(intentString);
					if (MarchUtils.IsHostileIntent(intent))
					{
						return NotificationCategory.Hostile;
					}
					return NotificationCategory.Passive;
				}
				LogUtils.LogError("Null intent for notification with march subtype");
				return NotificationCategory.Passive;
			default:
				return NotificationCategory.General;
			}
		}

		public void PrintNotificationData()
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < keys.Length; i++)
			{
				string key = keys[i];
				string value = values[i];
				builder.Append(key);
				builder.Append(": ");
				builder.AppendLine(value);
			}
		}

		public static List<Notification> ParseNotifications(JsonData arrayData, bool sort = false)
		{
			if (arrayData == null || !arrayData.IsArray)
			{
				return null;
			}
			int length = arrayData.Count;
			List<Notification> notifications = new List<Notification>(length);
			for (int i = 0; i < length; i++)
			{
				// A failing element is logged and left out, so the list can be shorter than the
				// array.
				try
				{
					Notification notification = ParseNotification(arrayData[i]);
					notifications.Add(notification);
				}
				catch (Exception e)
				{
					LogUtils.LogException(e);
				}
			}
			if (sort)
			{
				// Sorts in ascending order of send time, so times 300, 100 come back as 100, 300.
				notifications.Sort((a, b) => { return a.SentTime.CompareTo(b.SentTime); });
			}
			return notifications;
		}

        public static Notification ParseChatNotification(JsonData data)
        {
            Notification notification = new Notification("notification", "notification");
            notification.Id = data.Get("id").GetLong();
            int length = data.Count;
            string[] keys = new string[length];
            string[] values = new string[length];
            int i = 0;
            // Every top-level field, id included, becomes an entry, with its JSON value turned to
            // text.
            foreach(string key in data.Keys)
            {
                keys[i] = key;
                values[i] = data[key].ToString();
                i++;
            }
            notification.SetData(keys, values);
            notification.SetCategory();
            return notification;
        }

        public static Notification ParseNotification(JsonData data)
		{
			string subtype = data.Get("subtype").GetString(true);
			if (subtype == null)
			{
				if (data != null)
				{
					LogUtils.LogError("Unable to find notification subtype [json=" + data.ToJson() + "]");
				}
				else
				{
					LogUtils.LogError("Unable to find notification subtype");
				}
			}
			Notification notification = new Notification("notification", subtype);
			notification.SentTime = data.Get("sent_ts").GetLong();
            notification.Read = data.Get("read").GetBoolean();
            notification.Id = data.Get("id").GetLong();
			JsonData extraData = data.Get("data");
			if (extraData != null && extraData.IsArray)
			{
				int length = extraData.Count;
				string[] keys = new string[length];
				string[] values = new string[length];
				for (int i = 0; i < length; i++)
				{
					JsonData item = extraData[i];
					keys[i] = (string) item["key"];
					values[i] = (string) item["value"];
				}
				notification.SetData(keys, values);
			}
			notification.SetCategory();
			return notification;
		}
	}
}
