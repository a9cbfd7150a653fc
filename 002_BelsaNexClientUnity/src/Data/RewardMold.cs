/*
 * Describes one bundle of rewards parsed from JSON: experience and VIP amounts, a carrier limit, a
 * daily bonus reference with its day count, and arrays of currencies, items, buffs, units, caches
 * and carriers. OnParseKey routes each key to a single field, and each array is built element by
 * element through the mold manager. RewardCodeMold and StructureLevelMold parse instances of this
 * type for their reward keys.
 */
using BelsaNex.ClientFramework;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class RewardMold : JsonGameMold {
        public long hero_xp;
        public long purchase_xp;
        public long alliance_cache_xp;
        public long vip_points;
        public int vip_seconds;
        public int carrier_limit;
        public string bonus_daily_reward;
        public int bonus_daily_days;
        public CurrencyMold[] currencies;
        public ItemMold[] items;
        public BuffMold[] buffs;
        public UnitMold[] units;
        public CacheMold[] caches;
        public CarrierMold[] carriers;

        public RewardMold() : base("reward") {

        }

        public override JsonGameMold CloneNew() {
            return new RewardMold();
        }

        /// <summary>
        /// The copy keeps every field but shares the six arrays with the original; replacing an
        /// array on the copy leaves the original alone, while editing an element changes both.
        /// </summary>
        protected override object DoClone() {
            return new RewardMold {
                hero_xp = hero_xp,
                purchase_xp = purchase_xp,
                alliance_cache_xp = alliance_cache_xp,
                vip_points = vip_points,
                vip_seconds = vip_seconds,
                carrier_limit = carrier_limit,
                currencies = currencies,
                items = items,
                buffs = buffs,
                units = units,
                caches = caches,
                carriers = carriers,
                bonus_daily_days = bonus_daily_days,
                bonus_daily_reward = bonus_daily_reward
            };
        }

        /// <summary>
        /// Keys are matched exactly and case-sensitively, and an absent key leaves its field at the
        /// type default, so a reward holding only "items" has zero experience and null currency,
        /// buff, unit, cache and carrier arrays that readers must null-check.
        /// </summary>
        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch(key) {
                case "hero_xp":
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
                    // The LitJson int cast requires the JSON value to be held as an int, so a
                    // number stored as a long or double makes it throw InvalidCastException.
                    vip_seconds = (int) value;
                    break;

                case "carrier_limit":
                    carrier_limit = (int) value;
                    break;

                case "currencies":
                    currencies = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;

                case "items":
                    items = value.ParseBaseObjectArray<ItemMold>(moldManager, isMold);
                    break;

                case "buffs":
                    buffs = value.ParseBaseObjectArray<BuffMold>(moldManager, isMold);
                    break;

                case "units":
                    units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
                    break;

                case "caches":
                    caches = value.ParseBaseObjectArray<CacheMold>(moldManager, isMold);
                    break;

                case "carriers":
                    carriers = value.ParseBaseObjectArray<CarrierMold>(moldManager, isMold);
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
