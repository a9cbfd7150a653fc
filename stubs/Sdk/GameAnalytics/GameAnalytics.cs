// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): design and business events
// are kept in memory, not sent; as in the SDK, events before Initialize are dropped.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public sealed class Event
		{
			public string Kind;
			public string EventId;
			public float? Value;
			public string Currency;
			public int Amount;
			public string CartType;
		}

		/// <summary>Every event accepted since the start, for tests to read.</summary>
		public static readonly List<Event> Events = new List<Event>();

		private static bool Initialized;

		public static void Initialize()
		{
			Initialized = true;
		}

		public static void NewDesignEvent(string eventName)
		{
			Add(new Event { Kind = "design", EventId = eventName });
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Add(new Event { Kind = "design", EventId = eventName, Value = eventValue });
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType)
		{
			Add(new Event { Kind = "business", EventId = itemType + ":" + itemId, Currency = currency, Amount = amount, CartType = cartType });
		}

		private static void Add(Event e)
		{
			if (Initialized && !string.IsNullOrEmpty(e.EventId))
			{
				Events.Add(e);
			}
		}
	}
}
