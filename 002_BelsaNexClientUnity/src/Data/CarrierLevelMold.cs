/*
 * Describes one level of a carrier: its power, tier and revive time in seconds, plus arrays of
 * attributes, requirements, costs and stats, and a single destruction reward. Each nested value is
 * parsed as its own mold, using this level's mold manager and isMold flag; arrays go through
 * ParseBaseObjectArray and the reward goes through ParseBaseObject. CarrierMold holds these in its
 * levels array and hands them out through GetLevelAt. DoClone gives a new level that shares the
 * same nested arrays and reward object.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class CarrierLevelMold : JsonGameMold {
      public int power;
      public int tier;
      public int revive_seconds;
      public AttributeMold[] attributes;
      public RequirementMold[] requirements;
      public CostMold[] costs;
      public StatMold[] stats;
      public RewardMold destruction_reward;

      public CarrierLevelMold() : base("carrier_level") {}

      public override JsonGameMold CloneNew() { return new CarrierLevelMold(); }

      protected override object DoClone() {
         return new CarrierLevelMold {
            power = power,
            tier = tier,
            revive_seconds = revive_seconds,
            attributes = attributes,
            requirements = requirements,
            costs = costs,
            stats = stats,
            destruction_reward = destruction_reward
         };
      }

      /// <summary>
      /// Only these eight keys are recognised; a missing key leaves its field at 0 or null. The
      /// scalar keys use integer casts.
      /// </summary>
      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "power":
               power = (int)value;
               break;
            case "tier":
               tier = (int)value;
               break;
            case "revive_seconds":
               revive_seconds = (int)value;
               break;
            case "attributes":
               attributes = value.ParseBaseObjectArray<AttributeMold>(moldManager, isMold);
               break;
            case "requirements":
               requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
               break;
            case "costs":
               costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
               break;
            case "stats":
               stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
               break;
            case "destruction_reward":
               // destruction_reward is a single object rather than an array, so it is parsed
               // through ParseBaseObject.
               destruction_reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
               break;
         }
      }
   }
}
