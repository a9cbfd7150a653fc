/*
 * Fans analytics events out to every registered IAnalyticsHandler. Get lazily builds one shared
 * instance seeded with a GameAnalyticsHandler. AddAnalyticsHandler appends further handlers, which
 * receive every later event in the order they were added. Because the manager itself implements
 * IAnalyticsHandler, callers can use it in place of any single handler. Most methods pass their
 * arguments through unchanged. The premium-shop-opened, currency-shortage and critical-health
 * events are throttled by server time, and the last two also send a task to the server after
 * notifying the handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using GameAnalyticsSDK;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;

namespace MeltaTro.Analytics
{
	public class AnalyticsEventsManager : IAnalyticsHandler
	{
		/// <summary>
		/// Created on the first Get call; the public constructor can still make separate instances
		/// that hold no handlers.
		/// </summary>
		private static AnalyticsEventsManager instance;
		/// <summary>
		/// Handlers are called in the order they were added. Duplicates are not filtered, so a
		/// handler added twice receives each event twice.
		/// </summary>
		private List<IAnalyticsHandler> handlers = new List<IAnalyticsHandler>();

		//to restrict some events from fired multiple times. If condition switches from true to false and back to true, the event will be sent more than once.
		//Event sending will be blocked for next N seconds (defined by *LastSendDelay variable). 
		private long lastCurrencyShortageSendDelay = 120;
		/// <summary>
		/// Holds the server time in seconds of the last shortage sent for each currency subtype; a
		/// subtype with no entry is never blocked.
		/// </summary>
		private Dictionary<string, long> lastCurrencyShortageSentBySubtype = new Dictionary<string, long>();
		/// <summary>
		/// Starts at zero, so the first call is blocked only if server time is 120 seconds or less.
		/// </summary>
		private long lastPremiumShopOpenedSent = 0;
		private long lastPremiumShopOpenedSendDelay = 120;
		
		private long lastCriticalHealthSent = 0;
		private long lastCriticalHealthSendDelay = 120;

		public AnalyticsEventsManager()
		{
		}

		/// <summary>
		/// Building the GameAnalyticsHandler calls GameAnalytics.Initialize, so the first Get call
		/// also starts the SDK.
		/// </summary>
		public static AnalyticsEventsManager Get()
		{
			if (instance == null)
			{
				instance = new AnalyticsEventsManager();
				instance.AddAnalyticsHandler(new GameAnalyticsHandler());
			}

			return instance;
		}

		public void AddAnalyticsHandler(IAnalyticsHandler handler)
		{
			handlers.Add(handler);
		}

		public void SendAccountLinked(string platform)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendAccountLinked(platform);
			}
		}

		public void SendAccountUnlinked(string platform)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendAccountUnlinked(platform);
			}
		}

		public void SendAllianceCreate(long allianceId, string allianceTag, string allianceName)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendAllianceCreate(allianceId, allianceTag, allianceName);
			}
		}

		public void SendAllianceJoin(long allianceId)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendAllianceJoin(allianceId);
			}
		}

		public void SendAllianceLeave(long allianceId)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendAllianceLeave(allianceId);
			}
		}

		public void SendBoostItem(string type, string itemSubtype, string targetSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendBoostItem(type, itemSubtype, targetSubtype);
			}
		}

		public void SendBuffActivated(string buffSubtype, long duration)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendBuffActivated(buffSubtype, duration);
			}
		}

		public void SendCasinoSpin(bool isHighRoller, bool isFreeSpin, string rewardSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendCasinoSpin(isHighRoller, isFreeSpin, rewardSubtype);
			}
		}

		public void SendCollectedUfo(string rewardSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendCollectedUfo(rewardSubtype);
			}
		}

		public void SendDroneCollect(string rewardSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendDroneCollect(rewardSubtype);
			}
		}

		public void SendDroneDeploy(string missionSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendDroneDeploy(missionSubtype);
			}
		}

		public void SendDropshipChange(string oldCarrierSubtype, string newCarrierSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendDropshipChange(oldCarrierSubtype, newCarrierSubtype);
			}
		}

		public void SendDropshipUpgrade(long level, long premiumUsed)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendDropshipUpgrade(level, premiumUsed);
			}
		}

		public void SendEventCollect(int pointSource, int highestTier)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendEventCollect(pointSource, highestTier);
			}
		}
	
		public void SendHeroLevelChange(long current, long delta)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendHeroLevelChange(current, delta);
			}
		}

		public void SendHeroSkill(string skillSubtype, int points)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendHeroSkill(skillSubtype, points);
			}
		}

		public void SendMarchDeployed(string intent, long power, long unitCount)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendMarchDeployed(intent, power, unitCount);
			}
		}

		public void SendMarchItem(string itemSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendMarchItem(itemSubtype);
			}
		}

		public void SendPremiumShopOpened() {
			long time = TimerManager.GetServerTimeSeconds();

			// The window is inclusive: with the last send at 1000 and a 120-second delay, a call
			// at 1120 is dropped and one at 1121 is sent. Blocked calls do not move the window
			// forward.
			if (time <= lastPremiumShopOpenedSent + lastPremiumShopOpenedSendDelay) {
				// event is already sent (or send is blocked). Do nothing
				return;
			}

			// The timestamp is stored before the handlers run, so the window is set even if a
			// handler throws.
			lastPremiumShopOpenedSent = time;
			foreach (IAnalyticsHandler curHandler in handlers) {
				curHandler.SendPremiumShopOpened();
			}
		}

		public void SendGivenCurrency(string currency, double amount)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendGivenCurrency(currency, amount);
			}
		}

		public void SendRealPurchase(Product product, long premiumCurrencyGained)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendRealPurchase(product, premiumCurrencyGained);
			}
		}

		public void SendResearch(string researchSubtype, long level, long premiumUsed)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendResearch(researchSubtype, level, premiumUsed);
			}
		}

		public void SendUserPurchase(string itemSubtype, int premiumCost, int quantity)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendUserPurchase(itemSubtype, premiumCost, quantity);
			}
		}

		public void SendShardCollect(long amount)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendShardCollect(amount);
			}
		}
	
		public void SendStructureBuild(string structureSubtype, long premiumUsed)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendStructureBuild(structureSubtype, premiumUsed);
			}
		}

		public void SendStructureUpgrade(string structureSubtype, long level, long premiumUsed)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendStructureUpgrade(structureSubtype, level, premiumUsed);
			}
		}

		/// <summary>
		/// The params array is passed on as it is, so every handler receives the same array
		/// instance.
		/// </summary>
		public void SendTutorial(params string[] subStages)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendTutorial(subStages);
			}
		}

		public void SendUnitProduction(string unitSubtype, long quantity, long premiumUsed)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendUnitProduction(unitSubtype, quantity, premiumUsed);
			}
		}

		public void SendVipCompleteResearch(string researchSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendVipCompleteResearch(researchSubtype);
			}
		}

		public void SendVipCompleteStructure(string structureSubtype)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendVipCompleteStructure(structureSubtype);
			}
		}

		public void SendBattle(bool isWinner, MarchIntent intent, bool initiated, long powerLost)
		{
			foreach (IAnalyticsHandler curHandler in handlers)
			{
				curHandler.SendBattle(isWinner, intent, initiated, powerLost);
			}
		}

		public void SendCurrencyShortage(string currencySubtype) {
			long time = TimerManager.GetServerTimeSeconds();
			
			// Each subtype has its own window. A shortage of one currency never blocks another
			// currency, but the same currency is dropped for 120 seconds after its last send.
			if (lastCurrencyShortageSentBySubtype.ContainsKey(currencySubtype) && time <= lastCurrencyShortageSentBySubtype[currencySubtype] + lastCurrencyShortageSendDelay) {
				// event is already sent for this currency (or send is blocked). Do nothing
				return;
			}

			lastCurrencyShortageSentBySubtype[currencySubtype] = time;
			foreach (IAnalyticsHandler curHandler in handlers) {
				curHandler.SendCurrencyShortage(currencySubtype);
			}
			// The server task runs only when the event has passed the throttle, and only after
			// every handler has been called.
			SendCurrencyShortageTask task = new SendCurrencyShortageTask(currencySubtype);
			task.Execute();
		}
		
		public void SendCriticalHealth() {
			long time = TimerManager.GetServerTimeSeconds();
			
			// Uses the same inclusive 120-second window as the premium shop event, with its own
			// timestamp.
			if (time <= lastCriticalHealthSent + lastCriticalHealthSendDelay) {
				// event is already sent (or send is blocked). Do nothing
				return;
			}
			
			lastCriticalHealthSent = time;
			foreach (IAnalyticsHandler curHandler in handlers) {
				curHandler.SendCriticalHealth();
			}
			SendCriticalHealthTask task = new SendCriticalHealthTask();
			task.Execute();
		}
	}
}
