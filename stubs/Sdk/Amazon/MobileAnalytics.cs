// Stand-in for Amazon Mobile Analytics of the AWS SDK for Unity
// (Amazon.MobileAnalytics.MobileAnalyticsManager): recorded events are kept in memory, not sent.
using System.Collections.Generic;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
	public interface IEvent
	{
	}

	public class CustomEvent : IEvent
	{
		public string EventType { get; private set; }
		public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

		public CustomEvent(string eventType)
		{
			EventType = eventType;
		}

		public void AddAttribute(string attributeName, string attributeValue)
		{
			Attributes[attributeName] = attributeValue;
		}
	}

	public class MonetizationEvent : CustomEvent
	{
		public double? Quantity { get; set; }
		public double? ItemPrice { get; set; }
		public string ProductId { get; set; }
		public string ItemPriceFormatted { get; set; }
		public string Store { get; set; }
		public string TransactionId { get; set; }
		public string Currency { get; set; }

		public MonetizationEvent() : base("_monetization.purchase")
		{
		}
	}

	public class MobileAnalyticsManager
	{
		/// <summary>Every event recorded by this manager, for tests to read.</summary>
		public List<IEvent> RecordedEvents { get; } = new List<IEvent>();

		public void RecordEvent(IEvent theEvent)
		{
			RecordedEvents.Add(theEvent);
		}
	}
}
