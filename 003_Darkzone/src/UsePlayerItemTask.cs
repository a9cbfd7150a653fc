/*
 * Applies the local effects of using a player's item and then reacts to the server's answer.
 * UseItem takes the used quantity from the inventory and then does one of three things: it unpacks
 * a fixed bundle, leaves random bundles alone, or switches on the item's type to grant currency,
 * VIP time or points, timed buffs or a one-time flag. OnRequestReceived adds any rewards listed
 * under data.rewards in the response, and for the missions category item it requests missions.
 * AddBuff and AddBuffs turn the value part of the subtype into a timed buff for the buff cases.
 */
using System;
using System.Text.RegularExpressions;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data;
using LitJson;
using MeltaTro.Analytics;
using MeltaTro.Data;
using UnityEngine;

public class UsePlayerItemTask : UseItemTask {
  public UsePlayerItemTask(MeltaTro.Data.Item item, int quantity = 1) : base(item, quantity) {
  }

  public UsePlayerItemTask(string itemSubtype, int quantity = 1) : base(itemSubtype, quantity) {
  }

  protected override bool UseItem(Player player) {
    // The item is taken before any branch is examined, so this happens on every path through the
    // method.
    player.Inventory.TakeItem(this.itemSubtype, this.itemQuantity, 0);
    ItemMold mold = MoldManager.Get().GetMold<ItemMold>(this.itemSubtype);
    if (mold.contains != null && mold.contains.Length > 0) {
      for (int i = 0; i < mold.contains.Length; i++) {
        ItemMold itemMold = mold.contains[i];
        // Each contained entry is scaled by the number used; for example, a bundle holding 5 of an
        // item used 3 times adds 15.
        player.Inventory.AddItem(itemMold.subtype, itemMold.quantity*this.itemQuantity);
      }
      return true;
    } else if (mold.contains_random != null && mold.contains_random.Length > 0) {
      // Nothing is added locally here; the rewards parsed in OnRequestReceived are what fill the
      // inventory.
      return true;
    } else {
      string valueString = null;
      // valueString stays null when the subtype carries no value part, and the cases that need one
      // return false.
      string itemType = ItemUtils.TrimItemSubtype(this.itemSubtype, out valueString);
      switch (ItemUtils.ChopValue(itemType)) {
        case "currency":
          if (valueString == null) {
            return false;
          }
          string currency = itemType;
          // The amount is read from the full subtype and multiplied by the number used; an amount
          // of 100 used 4 times adds 400.
          long value = ItemUtils.GetQuantityFromString(this.itemSubtype) * this.itemQuantity;
          int challengePoint = EnumUtils.GetChallengePointFromCurrency(currency);
          // A negative result means the currency has no matching challenge point, so only the
          // balance is raised and GainCurrencies is not counted.
          if (challengePoint >= 0) {
            player.AddChallengePoints((ChallengePoint) challengePoint, value);
            player.AddChallengePoints(ChallengePoint.GainCurrencies, value);
          }
          player.CurrencySet.Add(currency, value);
          break;
        case "boost_currency":

          // The buff subtype is the first "currency" plus digits found in the subtype, followed by
          // the generate modifier suffix; indexing match zero needs that text to be present.
          MatchCollection matchCollection = Regex.Matches(itemSubtype, @"(currency[0-9]+)");
          GroupCollection groupCollection = matchCollection[0].Groups;
          return this.AddBuff(player, groupCollection[1] + Currency.GenerateModifier,
              BuffSourceType.Item, 0, .5f, valueString);
        case "combat_attack_boost":
          // One buff is applied per attack modifier subtype; AddBuffs logs any single failure and
          // still reports success.
          return this.AddBuffs(player, Stat.AttackModifierSubtypes, BuffSourceType.Item, 0, .25f, valueString);
        case "combat_defense_boost":
          return this.AddBuffs(player, Stat.DefenseModifierSubtypes, BuffSourceType.Item, 0, .25f, valueString);
        case "hero_xp_boost":
          return this.AddBuff(player, "hero_xp_modifier", BuffSourceType.Item, 0, .25f, valueString);
        case "vip_time":
          if (valueString == null) {
            return false;
          }
          int seconds = ItemUtils.GetSecondsFromValueString(valueString);
          // The duration is scaled by quantity, so 3600 seconds used twice adds 7200.
          player.AddVipTime(seconds*this.itemQuantity);
          break;
        case "vip_points":
          if (valueString == null) {
            return false;
          }
          long points = ItemUtils.GetQuantityFromString(this.itemSubtype);
          player.AddVipPoints(points*this.itemQuantity);
          break;
        case "march_gather_boost":
          return this.AddBuff(player, "march_gather_modifier", BuffSourceType.Item, 0, .5f, valueString);
        case "player_rename":
          throw new NotImplementedException("Use PlayerRenameTask instead.");
        case "high_spin":
          // High spins are a one-time flag, so using another such item once it is enabled returns
          // false.
          if (player.HighSpinEnabled) {
            LogUtils.LogError("This player has already enabled high spins");
            return false;
          }
          player.HighSpinEnabled = true;
          break;
        case "new_missions_category":
          // Missions are requested once the server answers the use request
          break;
        default:
          LogUtils.LogWarning("Use Item Not Working Currently!: "+ItemUtils.ChopValue(itemType));
          return false;
      }

      return true;
    }
  }

  protected override void OnRequestReceived(NetCommandRequest request) {
    base.OnRequestReceived(request);
    Player player = Player.GetCurrentPlayer();
    // The null-conditional chain yields null when the response lacks data or rewards, which skips
    // reward handling.
    JsonData rewardsData = request.JsonData?.Get("data")?.Get("rewards");
    if (rewardsData != null) {
      var rewardMolds = JsonDataExtensions.ParseBaseObjectArray<RandomRewardMold>(rewardsData, MoldManager.Get(), false);
      if (rewardMolds != null && rewardMolds.Length > 0) {
        foreach (RandomRewardMold reward in rewardMolds) {
          foreach (MeltaTro.Data.Item item in reward.reward.items) {
            player.Inventory.AddItem(item.Subtype, item.Quantity);
          }
        }
      }
    }

    string itemSubtype = null;
    // This uses the same split as UseItem, so the missions request matches the case that did
    // nothing locally.
    string itemType = ItemUtils.TrimItemSubtype(this.itemSubtype, out itemSubtype);
    switch (ItemUtils.ChopValue(itemType)) {
      case "new_missions_category":
        player.Controller.missionController.RequestMissions();
        break;
    }
  }
  
  /// <summary>
  /// Returns true even when some buffs fail, as long as the loop completes.
  /// </summary>
  bool AddBuffs(Player player, string[] attackModifierSubtypes, BuffSourceType buffSourceType, int value, float modifier,
      string durationText) {
    for (int i = 0; i < attackModifierSubtypes.Length; i++) {
      string modifierSubtype = attackModifierSubtypes[i];
      if (!this.AddBuff(player, modifierSubtype, buffSourceType, value, modifier, durationText)) {
        LogUtils.LogError("Unable to apply item buff: " + modifierSubtype);
      }
    }
    return true;
  }

  bool AddBuff(Player player, string buffSubtype, BuffSourceType buffSourceType, int value, float modifier,
      string durationText) {
    // Without a duration value no timed buff can be created.
    if (durationText == null) {
      return false;
    }

    // A null buff from CreateBuff makes the method return false before any analytics event is sent
    // or any buff is added.
    Buff npBuff = Buff.CreateBuff(buffSubtype, buffSourceType, value, modifier, ItemUtils.GetSecondsFromValueString(durationText));
    if (npBuff == null) {
      return false;
    }

    // The duration is parsed again from the same text, so the analytics event reports the same
    // seconds the buff received.
    AnalyticsEventsManager.Get().SendBuffActivated(buffSubtype, ItemUtils.GetSecondsFromValueString(durationText));
    player.BuffManager.AddBuff(npBuff);
    return true;
  }
}
