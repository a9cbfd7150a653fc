using System;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.Purchasing;

namespace MeltaTro.Analytics
{
  /// <summary>
  /// Sends game analytics to the Amazon Mobile Analytics manager through the IAnalyticsHandler
  /// contract. Each Send method builds one named event, attaches its values as string attributes
  /// and passes it to RecordEvent, the single place that talks to the manager.
  /// </summary>
  public class AmazonAnalyticsHandler : IAnalyticsHandler
  {
    /// <summary>
    /// May be null. Every event goes through RecordEvent, which checks this field before use.
    /// </summary>
    private MobileAnalyticsManager analyticsManager;

    /// <summary>
    /// The manager is stored without any check, so a null here is accepted. Later events are then
    /// dropped with a warning instead of throwing.
    /// </summary>
    public AmazonAnalyticsHandler(MobileAnalyticsManager analyticsManager)
    {
      this.analyticsManager = analyticsManager;
    }

    /// <summary>
    /// Also receives the MonetizationEvent built in SendRealPurchase, so that type must be
    /// assignable to CustomEvent. When the manager is missing, the event is not queued or retried.
    /// It is lost, and only a warning naming the current Unity platform is written.
    /// </summary>
    private void RecordEvent(CustomEvent customEvent)
    {
      if (analyticsManager != null)
      {
        analyticsManager.RecordEvent(customEvent);
      }
      else
      {
        LogUtils.LogWarning("analyticsManager is null [platform=" + Application.platform + "]");
      }
    }

    public void SendAccountLinked(string platform)
    {
      CustomEvent accountLinkedEvent = new CustomEvent("account_linked");
      accountLinkedEvent.AddAttribute("platform", platform);

      RecordEvent(accountLinkedEvent);
    }

    public void SendAccountUnlinked(string platform)
    {
      CustomEvent accountUnlinkedEvent = new CustomEvent("account_unlinked");
      accountUnlinkedEvent.AddAttribute("platform", platform);

      RecordEvent(accountUnlinkedEvent);
    }

    /// <summary>
    /// The numeric id is sent as text, and tag and name are passed through unchanged, so all three
    /// values arrive as string attributes.
    /// </summary>
    public void SendAllianceCreate(long allianceId, string allianceTag, string allianceName)
    {
      CustomEvent allianceCreateEvent = new CustomEvent("alliance_create");
      allianceCreateEvent.AddAttribute("alliance_id", allianceId.ToString());
      allianceCreateEvent.AddAttribute("alliance_tag", allianceTag);
      allianceCreateEvent.AddAttribute("alliance_name", allianceName);

      RecordEvent(allianceCreateEvent);
    }

    public void SendAllianceJoin(long allianceId)
    {
      CustomEvent allianceJoinEvent = new CustomEvent("alliance_join");
      allianceJoinEvent.AddAttribute("alliance_id", allianceId.ToString());

      RecordEvent(allianceJoinEvent);
    }

    public void SendAllianceLeave(long allianceId)
    {
      CustomEvent allianceLeaveEvent = new CustomEvent("alliance_leave");
      allianceLeaveEvent.AddAttribute("alliance_id", allianceId.ToString());

      RecordEvent(allianceLeaveEvent);
    }

    /// <summary>
    /// The two flags become "1" or "0" rather than "True" or "False". For example, a lost battle
    /// the player started gives is_winner "0" and initiated "1".
    /// </summary>
    public void SendBattle(bool isWinner, MarchIntent intent, bool initiated, long powerLost)
    {
      CustomEvent battleEvent = new CustomEvent("battle");
      battleEvent.AddAttribute("is_winner", (isWinner ? "1" : "0"));
      // Enum.GetName returns the member name, such as the text of a defined MarchIntent value. For
      // a number with no matching member it returns null.
      battleEvent.AddAttribute("intent", Enum.GetName(typeof(MarchIntent), intent));
      battleEvent.AddAttribute("initiated", (initiated ? "1" : "0"));
      battleEvent.AddAttribute("power_lost", powerLost.ToString());

      RecordEvent(battleEvent);
    }

    /// <summary>
    /// The attribute keys differ from the parameter names. itemSubtype is sent as item_id and
    /// targetSubtype as target_id.
    /// </summary>
    public void SendBoostItem(string type, string itemSubtype, string targetSubtype)
    {
      CustomEvent boostItemEvent = new CustomEvent("boost_item");
      boostItemEvent.AddAttribute("type", type);
      boostItemEvent.AddAttribute("item_id", itemSubtype);
      boostItemEvent.AddAttribute("target_id", targetSubtype);

      RecordEvent(boostItemEvent);
    }

    public void SendBuffActivated(string buffSubtype, long duration)
    {
      CustomEvent boostItemEvent = new CustomEvent("buff_activated");
      boostItemEvent.AddAttribute("buff_id", buffSubtype);
      boostItemEvent.AddAttribute("duration", duration.ToString());

      RecordEvent(boostItemEvent);
    }

    /// <summary>
    /// Free takes precedence over high roller. With isFreeSpin true and isHighRoller true, the type
    /// is "free". With both false, it stays "normal".
    /// </summary>
    public void SendCasinoSpin(bool isHighRoller, bool isFreeSpin, string rewardSubtype)
    {
      string spinType = "normal";
      if (isFreeSpin)
      {
        spinType = "free";
      }
      else if (isHighRoller)
      {
        spinType = "high_roller";
      }

      CustomEvent casinoSpinEvent = new CustomEvent("casino_spin");
      casinoSpinEvent.AddAttribute("type", spinType);
      casinoSpinEvent.AddAttribute("reward_id", rewardSubtype);

      RecordEvent(casinoSpinEvent);
    }

    public void SendCollectedUfo(string rewardSubtype)
    {
      CustomEvent collectUfoEvent = new CustomEvent("collected_ufo");
      collectUfoEvent.AddAttribute("reward_id", rewardSubtype);

      RecordEvent(collectUfoEvent);
    }

    /// <summary>
    /// Recorded under the name "facility_zeroed" and carries no attributes.
    /// </summary>
    public void SendCriticalHealth()
    {
      CustomEvent criticalHealthEvent = new CustomEvent("facility_zeroed");

      RecordEvent(criticalHealthEvent);
    }

    public void SendCurrencyShortage(string currencySubtype)
    {
      CustomEvent currencyShortageEvent = new CustomEvent("currency_shortage");
      currencyShortageEvent.AddAttribute("currency", currencySubtype);

      RecordEvent(currencyShortageEvent);
    }

    public void SendDroneCollect(string rewardSubtype)
    {
      CustomEvent droneCollectEvent = new CustomEvent("drone_collect");
      droneCollectEvent.AddAttribute("reward_id", rewardSubtype);

      RecordEvent(droneCollectEvent);
    }

    public void SendDroneDeploy(string missionSubtype)
    {
      CustomEvent droneDeployEvent = new CustomEvent("drone_deploy");
      droneDeployEvent.AddAttribute("mission_id", missionSubtype);

      RecordEvent(droneDeployEvent);
    }

    public void SendDropshipChange(string oldCarrierSubtype, string newCarrierSubtype)
    {
      CustomEvent carrierChangeEvent = new CustomEvent("dropship_change");
      carrierChangeEvent.AddAttribute("old_type", oldCarrierSubtype);
      carrierChangeEvent.AddAttribute("new_type", newCarrierSubtype);

      RecordEvent(carrierChangeEvent);
    }

    public void SendDropshipUpgrade(long level, long premiumUsed)
    {
      CustomEvent dropshipUpgradeEvent = new CustomEvent("dropship_upgrade");
      dropshipUpgradeEvent.AddAttribute("level", level.ToString());
      dropshipUpgradeEvent.AddAttribute("premium_used", premiumUsed.ToString());

      RecordEvent(dropshipUpgradeEvent);
    }

    /// <summary>
    /// pointSource is reported under the key event_id, not under a key of its own name.
    /// </summary>
    public void SendEventCollect(int pointSource, int highestTier)
    {
      CustomEvent eventCollectEvent = new CustomEvent("event_collect");
      eventCollectEvent.AddAttribute("event_id", pointSource.ToString());
      eventCollectEvent.AddAttribute("tier", highestTier.ToString());

      RecordEvent(eventCollectEvent);
    }

    public void SendGivenCurrency(string currency, double amount)
    {
      CustomEvent givenCurrencyEvent = new CustomEvent("given_currency");
      givenCurrencyEvent.AddAttribute("currency", currency);
      givenCurrencyEvent.AddAttribute("amount", amount.ToString());

      RecordEvent(givenCurrencyEvent);
    }

    public void SendHeroLevelChange(long current, long delta)
    {
      CustomEvent heroLevelChangeEvent = new CustomEvent("hero_level_change");
      heroLevelChangeEvent.AddAttribute("current", current.ToString());
      heroLevelChangeEvent.AddAttribute("delta", delta.ToString());

      RecordEvent(heroLevelChangeEvent);
    }

    public void SendHeroSkill(string skillSubtype, int points)
    {
      CustomEvent heroSkillEvent = new CustomEvent("hero_skill");
      heroSkillEvent.AddAttribute("skill_id", skillSubtype);
      heroSkillEvent.AddAttribute("points", points.ToString());

      RecordEvent(heroSkillEvent);
    }

    /// <summary>
    /// Unlike SendBattle, the intent arrives here as a ready string and is sent unchanged.
    /// </summary>
    public void SendMarchDeployed(string intent, long power, long unitCount)
    {
      CustomEvent marchDeployedEvent = new CustomEvent("march_deployed");
      marchDeployedEvent.AddAttribute("intent", intent);
      marchDeployedEvent.AddAttribute("power", power.ToString());
      marchDeployedEvent.AddAttribute("unit_count", unitCount.ToString());

      RecordEvent(marchDeployedEvent);
    }

    public void SendMarchItem(string itemSubtype)
    {
      CustomEvent marchItemEvent = new CustomEvent("march_item");
      marchItemEvent.AddAttribute("item_id", itemSubtype);

      RecordEvent(marchItemEvent);
    }

    public void SendPremiumShopOpened()
    {
      CustomEvent premiumShopOpenedEvent = new CustomEvent("premium_shop_opened");

      RecordEvent(premiumShopOpenedEvent);
    }

    /// <summary>
    /// Built as a MonetizationEvent instead of a CustomEvent. Quantity is fixed at 1 for each call.
    /// The localized decimal price is converted to double, and the formatted price string,
    /// transaction id and ISO currency code come straight from the Unity IAP product. The store
    /// value is read from AnalyticsManager.platform, which is shared and static, so it must be set
    /// before purchases are reported.
    /// </summary>
    public void SendRealPurchase(Product product, long premiumCurrencyGained)
    {
      MonetizationEvent realPurchaseEvent = new MonetizationEvent();
      realPurchaseEvent.Quantity = 1d;
      realPurchaseEvent.ItemPrice = Convert.ToDouble(product.metadata.localizedPrice);
      realPurchaseEvent.ProductId = product.definition.id;
      realPurchaseEvent.ItemPriceFormatted = product.metadata.localizedPriceString;
      realPurchaseEvent.Store = AnalyticsManager.platform;
      realPurchaseEvent.TransactionId = product.transactionID;
      realPurchaseEvent.Currency = product.metadata.isoCurrencyCode;

      RecordEvent(realPurchaseEvent);
    }

    /// <summary>
    /// Follows the same pattern as the structure and unit events: a subtype id, plus counts
    /// converted to strings, including premium_used.
    /// </summary>
    public void SendResearch(string researchSubtype, long level, long premiumUsed)
    {
      CustomEvent researchEvent = new CustomEvent("research");
      researchEvent.AddAttribute("research_id", researchSubtype);
      researchEvent.AddAttribute("level", level.ToString());
      researchEvent.AddAttribute("premium_used", premiumUsed.ToString());

      RecordEvent(researchEvent);
    }

    public void SendShardCollect(long amount)
    {
      CustomEvent shardCollectEvent = new CustomEvent("shard_collect");
      shardCollectEvent.AddAttribute("amount", amount.ToString());

      RecordEvent(shardCollectEvent);
    }

    public void SendStructureBuild(string structureSubtype, long premiumUsed)
    {
      CustomEvent structureBuildEvent = new CustomEvent("structure_build");
      structureBuildEvent.AddAttribute("structure_id", structureSubtype);
      structureBuildEvent.AddAttribute("premium_used", premiumUsed.ToString());

      RecordEvent(structureBuildEvent);
    }

    public void SendStructureUpgrade(string structureSubtype, long level, long premiumUsed)
    {
      CustomEvent structureUpgradeEvent = new CustomEvent("structure_upgrade");
      structureUpgradeEvent.AddAttribute("structure_id", structureSubtype);
      structureUpgradeEvent.AddAttribute("level", level.ToString());
      structureUpgradeEvent.AddAttribute("premium_used", premiumUsed.ToString());

      RecordEvent(structureUpgradeEvent);
    }

    /// <summary>
    /// Reports only whole stages. One argument sends that name in lower case. Two arguments send
    /// the first name only when the second equals "end", ignoring case. Any other shape sends
    /// nothing, including zero arguments, three or more, or a second value that is not "end". For
    /// example, ("Intro") and ("Intro","END") both send "intro", while ("Intro","start") sends
    /// nothing. The first element must not be null, since ToLower is called on it.
    /// </summary>
    public void SendTutorial(params string[] subStages)
    {
      string stageName = null;
      if (subStages.Length == 1)
      {
        stageName = subStages[0].ToLower();
      }
      else if (subStages.Length == 2)
      {
        if (subStages[1].Equals("end", StringComparison.OrdinalIgnoreCase))
        {
          stageName = subStages[0].ToLower();
        }
      }

      // A null stageName means none of the accepted shapes matched, so no event is created.
      if (stageName != null)
      {
        CustomEvent tutorialEvent = new CustomEvent("tutorial");
        tutorialEvent.AddAttribute("stage", stageName);

        RecordEvent(tutorialEvent);
      }
    }

    public void SendUnitProduction(string unitSubtype, long quantity, long premiumUsed)
    {
      CustomEvent unitProductionEvent = new CustomEvent("unit_production");
      unitProductionEvent.AddAttribute("unit_id", unitSubtype);
      unitProductionEvent.AddAttribute("quantity", quantity.ToString());
      unitProductionEvent.AddAttribute("premium_used", premiumUsed.ToString());

      RecordEvent(unitProductionEvent);
    }

    /// <summary>
    /// The currency attribute is always the key of Currency.PremiumCurrency, taken from EnumUtils,
    /// whatever is passed in. Only cost and quantity change between calls.
    /// </summary>
    public void SendUserPurchase(string itemSubtype, int premiumCost, int quantity)
    {
      CustomEvent purchaseEvent = new CustomEvent("purchase");
      purchaseEvent.AddAttribute("currency", EnumUtils.GetCurrencyKey(Currency.PremiumCurrency));
      purchaseEvent.AddAttribute("cost", premiumCost.ToString());
      purchaseEvent.AddAttribute("quantity", quantity.ToString());

      RecordEvent(purchaseEvent);
    }

    /// <summary>
    /// Like SendVipCompleteStructure, this sends only the subtype id, under the same research_id
    /// key that SendResearch uses.
    /// </summary>
    public void SendVipCompleteResearch(string researchSubtype)
    {
      CustomEvent vipCompleteResearchEvent = new CustomEvent("vip_complete_research");
      vipCompleteResearchEvent.AddAttribute("research_id", researchSubtype);

      RecordEvent(vipCompleteResearchEvent);
    }

    public void SendVipCompleteStructure(string structureSubtype)
    {
      CustomEvent vipCompleteStructureEvent = new CustomEvent("vip_complete_structure");
      vipCompleteStructureEvent.AddAttribute("structure_id", structureSubtype);

      RecordEvent(vipCompleteStructureEvent);
    }
  }
}
