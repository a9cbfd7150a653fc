// Stand-in for the Adjust attribution SDK (com.adjust.sdk): tracked events are kept in memory, not
// sent; there is no advertising identifier. The project's own AdjustEnvironment shares the namespace.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		public string EventToken { get; private set; }
		public double? Revenue { get; private set; }
		public string Currency { get; private set; }
		public string TransactionId { get; private set; }

		public AdjustEvent(string eventToken)
		{
			EventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			Revenue = amount;
			Currency = currency;
		}

		public void setTransactionId(string transactionId)
		{
			TransactionId = transactionId;
		}
	}

	public class AdjustAttribution
	{
		public string network { get; set; }
		public string campaign { get; set; }
		public string adgroup { get; set; }
		public string creative { get; set; }
	}

	public static class Adjust
	{
		/// <summary>Every event tracked since the start, for tests to read.</summary>
		public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			if (adjustEvent != null && !string.IsNullOrEmpty(adjustEvent.EventToken))
			{
				TrackedEvents.Add(adjustEvent);
			}
		}

		public static string getIdfa()
		{
			return null;
		}
	}
}
