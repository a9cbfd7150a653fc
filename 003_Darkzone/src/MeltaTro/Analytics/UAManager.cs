/*
 * Static helpers around the Adjust SDK. One tracks a plain event by token; the other adds revenue,
 * currency and a transaction id before tracking. AdjustResponseDelegate takes an attribution
 * result, keeps the latest one in a static field, and forwards its network, campaign, ad group and
 * creative to the server through SetAdjustTask.
 */
using UnityEngine;

namespace MeltaTro.Analytics
{
	public class UAManager
	{

		public static string googleAdId;
		public static readonly string playerPrefAdvertisingIdSet = "AdvertisingIdSet";

		public UAManager()
		{

		}

		public static void SendAdjustEvent(string token)
		{
			com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(token);
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);
		}
	
		public static void SendAdjustPurchaseEvent(string token, string currency, double amount, string transactionId)
		{
			com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(token);
			adjustEvent.setRevenue(amount, currency);
			adjustEvent.setTransactionId(transactionId);
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);
		}

		public static com.adjust.sdk.AdjustAttribution adjustAttribution;

		public static void AdjustResponseDelegate(com.adjust.sdk.AdjustAttribution responseData)
		{
			adjustAttribution = responseData;

			SetAdjustTask task = new SetAdjustTask(responseData.network, responseData.campaign, responseData.adgroup, responseData.creative);
			task.Execute();
		}
	}
}
