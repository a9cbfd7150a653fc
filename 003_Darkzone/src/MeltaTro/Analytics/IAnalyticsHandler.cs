/*
 * Declares how player actions and game events are reported, with one void method per event.
 * Callers pass the event's details and get nothing back. Where the data goes is left to each
 * implementation. The interface keeps no state and requires no call order.
 */
namespace MeltaTro.Analytics
{
    public interface IAnalyticsHandler
    {
        void SendAccountLinked(string platform);
        void SendAccountUnlinked(string platform);
        void SendAllianceCreate(long allianceId, string allianceTag, string allianceName);
        void SendAllianceJoin(long allianceId);
        void SendAllianceLeave(long allianceId);
        void SendBoostItem(string type, string itemSubtype, string targetSubtype);
        void SendBuffActivated(string buffSubtype, long duration);
        void SendCasinoSpin(bool isHighRoller, bool isFreeSpin, string rewardSubtype);
        void SendCollectedUfo(string rewardSubtype);
        void SendDroneCollect(string rewardSubtype);
        void SendDroneDeploy(string missionSubtype);
        void SendDropshipChange(string oldCarrierSubtype, string newCarrierSubtype);
        void SendDropshipUpgrade(long level, long premiumUsed);
        void SendEventCollect(int pointSource, int highestTier);
        void SendHeroLevelChange(long current, long delta);
        void SendHeroSkill(string skillSubtype, int points);
        void SendMarchDeployed(string intent, long power, long unitCount);
        void SendMarchItem(string itemSubtype);
        void SendPremiumShopOpened();
        void SendGivenCurrency(string currency, double amount);
        /// <summary>
        /// Takes the Unity IAP Product itself rather than separate price fields, along with the
        /// premium currency credited for the purchase.
        /// </summary>
        void SendRealPurchase(UnityEngine.Purchasing.Product product, long premiumCurrencyGained);
        void SendResearch(string researchSubtype, long level, long premiumUsed);
        void SendUserPurchase(string itemSubtype, int premiumCost, int quantity);
        void SendShardCollect(long amount);
        void SendStructureBuild(string structureSubtype, long premiumUsed);
        void SendStructureUpgrade(string structureSubtype, long level, long premiumUsed);
        /// <summary>
        /// Declared with params, so callers may list any number of stage names. A call with none
        /// passes an empty array.
        /// </summary>
        void SendTutorial(params string[] subStages);
        void SendUnitProduction(string unitSubtype, long quantity, long premiumUsed);
        void SendVipCompleteResearch(string researchSubtype);
        void SendVipCompleteStructure(string structureSubtype);
        /// <summary>
        /// Unlike SendMarchDeployed, which takes the intent as a string, this takes the MarchIntent
        /// type.
        /// </summary>
        void SendBattle(bool isWinner, MarchIntent intent, bool initiated, long powerLost);
        void SendCurrencyShortage(string currencySubtype);
        void SendCriticalHealth();
    }
}
