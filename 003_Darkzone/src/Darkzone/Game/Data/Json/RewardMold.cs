/*
 * Gathers what a reward can carry: several xp and VIP amounts, a bonus_daily_reward string with a
 * day count, and arrays of currencies, items, buffs, units and caches, all parsed from JSON and
 * converted into a Reward game object. ChallengeTierMold, ChallengePositionBonusMold,
 * RandomRewardMold and RewardBracketMold embed it, so a change to its keys reaches all of them.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class RewardMold : JsonGameMold
    {
        public long hero_xp;
        public long purchase_xp;
        public long alliance_cache_xp;
        public long vip_points;
        public int vip_seconds;
        public string bonus_daily_reward;
        public int bonus_daily_days;
        public CurrencyMold[] currencies;
        public ItemMold[] items;
        public BuffMold[] buffs;
        public UnitMold[] units;
        public CacheMold[] caches;

        public RewardMold() : base("reward") {
        }

        public override JsonGameMold CloneNew() {
            return new RewardMold();
        }

        protected override object DoClone() {
            // Copies the twelve fields in a different order from their declaration. The five
            // arrays are assigned by reference and so are shared with the clone.
            return new RewardMold() {
                hero_xp = hero_xp,
                alliance_cache_xp = alliance_cache_xp,
                vip_points = vip_points,
                vip_seconds = vip_seconds,
                purchase_xp = purchase_xp,
                currencies = currencies,
                items = items,
                buffs = buffs,
                units = units,
                caches = caches,
                bonus_daily_days = bonus_daily_days,
                bonus_daily_reward = bonus_daily_reward
            };
        }

        public override GameData Convert() {
            return (Reward)this;
        }

        public static explicit operator Reward(RewardMold rewardData) {
            if (rewardData == null) {
                return null;
            }
            return new Reward(rewardData);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "hero_xp":
					// The four xp and point amounts use GetLong with its default argument, while
					// bonus_daily_reward and bonus_daily_days pass false.
					hero_xp = value.GetLong();
					break;
                case "alliance_cache_xp":
					alliance_cache_xp = value.GetLong();
					break;
                case "purchase_xp":
					purchase_xp = value.GetLong();
					break;
                case "vip_points":
					vip_points = value.GetLong();
					break;
                case "vip_seconds":
					// vip_seconds is the one numeric field read with a plain int cast, so it needs
					// a value LitJson stored as int.
					vip_seconds = (int)value;
					break;
                case "currencies":
					// The element type is spelled out on each call, and each parsed element
					// receives this mold's isMold flag.
					currencies = value.ParseBaseObjectArray<CurrencyMold>(isMold);
					break;
                case "items":
					items = value.ParseBaseObjectArray<ItemMold>(isMold);
					break;
                case "buffs":
					buffs = value.ParseBaseObjectArray<BuffMold>(isMold);
					break;
                case "units":
					units = value.ParseBaseObjectArray<UnitMold>(isMold);
					break;
                case "caches":
					caches = value.ParseBaseObjectArray<CacheMold>(isMold);
					break;
                case "bonus_daily_reward":
					bonus_daily_reward = value.GetString(false);
					break;
                case "bonus_daily_days":
					bonus_daily_days = value.GetInt(false);
					break;
            }
		}
    }
}
