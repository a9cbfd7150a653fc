/*
 * Maps each game event onto GameAnalytics calls. Most events become design events whose id joins a
 * fixed prefix and the event's subtypes with colons, sometimes with one numeric argument passed as
 * the event value. Arguments that appear in neither place are not reported. A real-money purchase
 * is sent as a Google Play business event instead. Constructing the handler calls
 * GameAnalytics.Initialize.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using GameAnalyticsSDK;

namespace MeltaTro.Analytics
{
	public class GameAnalyticsHandler : IAnalyticsHandler
	{
		/// <summary>
		/// Item and cart types attached to every business event. These fields are static and
		/// writable, so changing one affects all instances.
		/// </summary>
		public static string gameAnalyticsItemType = "Pack";
		public static string gameAnalyticsCartType = "PremiumShop";
		
		public GameAnalyticsHandler() {
			GameAnalytics.Initialize();
		}
		
		public void SendAccountLinked(string platform)
		{
			GameAnalytics.NewDesignEvent("account_linked:" + platform);
		}

		public void SendAccountUnlinked(string platform)
		{
			GameAnalytics.NewDesignEvent("account_unlinked:" + platform);
		}

		/// <summary>
		/// Only the fact of creation is sent; the alliance id, tag and name are not included.
		/// </summary>
		public void SendAllianceCreate(long allianceId, string allianceTag, string allianceName)
		{
			GameAnalytics.NewDesignEvent("alliance_create");
		}

		public void SendAllianceJoin(long allianceId)
		{
			GameAnalytics.NewDesignEvent("alliance_join");
		}

		public void SendAllianceLeave(long allianceId)
		{
			GameAnalytics.NewDesignEvent("alliance_leave");
		}

		public void SendBattle(bool isWinner, MarchIntent intent, bool initiated, long powerLost)
		{
			// Enum.GetName turns the intent into its member name. The outcome is 1 for a win and 0
			// otherwise, and initiated and powerLost are not sent.
			GameAnalytics.NewDesignEvent("battle:" + Enum.GetName(typeof(MarchIntent), (int)intent) + ":" + (isWinner ? "1" : "0"));
		}

		public void SendBoostItem(string type, string itemSubtype, string targetSubtype)
		{
			GameAnalytics.NewDesignEvent("boost_item:" + type + ":" + itemSubtype + ":" + targetSubtype);
		}

		public void SendBuffActivated(string buffSubtype, long duration)
		{
			GameAnalytics.NewDesignEvent("buff_activated:" + buffSubtype, duration);
		}

		public void SendCasinoSpin(bool isHighRoller, bool isFreeSpin, string rewardSubtype)
		{
			// Free takes precedence: a spin flagged both free and high roller is reported as
			// casino_spin:free:<reward>.
			string spinType = "normal";
			if (isFreeSpin)
			{
				spinType = "free";
			}
			else if (isHighRoller)
			{
				spinType = "high_roller";
			}
			
			GameAnalytics.NewDesignEvent("casino_spin:" + spinType + ":" + rewardSubtype);
		}

		public void SendCollectedUfo(string rewardSubtype)
		{
			GameAnalytics.NewDesignEvent("collected_ufo:" + rewardSubtype);
		}

		public void SendCriticalHealth() {
			GameAnalytics.NewDesignEvent("facility_zeroed");
		}

		public void SendCurrencyShortage(string currencySubtype) {
			GameAnalytics.NewDesignEvent("currency_shortage:" + currencySubtype);
		}

		public void SendDroneCollect(string rewardSubtype)
		{
			GameAnalytics.NewDesignEvent("drone_collect:" + rewardSubtype);
		}

		public void SendDroneDeploy(string missionSubtype)
		{
			GameAnalytics.NewDesignEvent("drone_deploy:" + missionSubtype);
		}

		public void SendDropshipChange(string oldCarrierSubtype, string newCarrierSubtype)
		{
			GameAnalytics.NewDesignEvent("dropship_change:" + oldCarrierSubtype + ":" + newCarrierSubtype);
		}

		public void SendDropshipUpgrade(long level, long premiumUsed)
		{
			GameAnalytics.NewDesignEvent("dropship_upgrade", level);
		}

		public void SendEventCollect(int pointSource, int highestTier)
		{
			GameAnalytics.NewDesignEvent("event_collect:" + pointSource, highestTier);
		}

		public void SendGivenCurrency(string currency, double amount)
		{
			// The double amount is narrowed to float to serve as the event value.
			GameAnalytics.NewDesignEvent("given_currency:" + currency, (float)amount);
		}

		public void SendHeroLevelChange(long current, long delta)
		{
			GameAnalytics.NewDesignEvent("hero_level_change", current);
		}

		public void SendHeroSkill(string skillSubtype, int points)
		{
			GameAnalytics.NewDesignEvent("hero_skill:" + skillSubtype);
		}

		public void SendMarchDeployed(string intent, long power, long unitCount)
		{
			GameAnalytics.NewDesignEvent("march_deployed:" + intent, power);
		}

		public void SendMarchItem(string itemSubtype)
		{
			GameAnalytics.NewDesignEvent("march_item:" + itemSubtype);
		}

		public void SendPremiumShopOpened()
		{
			GameAnalytics.NewDesignEvent("premium_shop_opened");
		}

		public void SendRealPurchase(Product product, long premiumCurrencyGained)
		{
			// The localized price is scaled to hundredths and truncated to int, so 4.99 becomes
			// 499. The product's definition id is used as the item id.
			GameAnalytics.NewBusinessEventGooglePlay(product.metadata.isoCurrencyCode, (int)(product.metadata.localizedPrice * 100), gameAnalyticsItemType, product.definition.id, gameAnalyticsCartType);
		}

		public void SendResearch(string researchSubtype, long level, long premiumUsed)
		{
			// The level appears both in the id and as the value, which gives a separate id for
			// each level.
			GameAnalytics.NewDesignEvent("research:" + researchSubtype + ":" + level, level);
		}

		public void SendShardCollect(long amount)
		{
			GameAnalytics.NewDesignEvent("shard_collect", amount);
		}

		public void SendStructureBuild(string structureSubtype, long premiumUsed)
		{
			GameAnalytics.NewDesignEvent("structure_build:" + structureSubtype);
		}

		public void SendStructureUpgrade(string structureSubtype, long level, long premiumUsed)
		{
			GameAnalytics.NewDesignEvent("structure_upgrade:" + structureSubtype + ":" + level, level);
		}

		public void SendTutorial(params string[] subStages)
		{
			// Sub-stages are joined with colons, so SendTutorial("intro", "step2") sends
			// tutorial:intro:step2 with the value 0.
			GameAnalytics.NewDesignEvent("tutorial:" + String.Join(":", subStages), 0f);
		}

		public void SendUnitProduction(string unitSubtype, long quantity, long premiumUsed)
		{
			GameAnalytics.NewDesignEvent("unit_production:" + unitSubtype, quantity);
		}

		public void SendUserPurchase(string itemSubtype, int premiumCost, int quantity)
		{
			GameAnalytics.NewDesignEvent("purchase:" + itemSubtype, quantity);
		}

		public void SendVipCompleteResearch(string researchSubtype)
		{
			GameAnalytics.NewDesignEvent("vip_complete_research:" + researchSubtype);
		}

		public void SendVipCompleteStructure(string structureSubtype)
		{
			GameAnalytics.NewDesignEvent("vip_complete_structure:" + structureSubtype);
		}
	}
}
