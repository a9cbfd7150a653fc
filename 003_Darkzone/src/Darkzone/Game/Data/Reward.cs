/*
 * A reward bundle made of lists of currencies, items, buffs, caches and units, plus scalar gains
 * such as hero XP, alliance cache XP, purchase XP, VIP points and seconds, and a bonus daily
 * reward. It is built from a RewardMold, from a reward subtype looked up through MoldManager, or
 * from a currency list alone. GetRewardString sums up just one thing, the first entry of the first
 * non-empty category in a fixed order, and ToString returns that summary.
 */
namespace Darkzone.Game.Data
{
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientUnity.Data;
    using BelsaNex.ClientUnity.Localization;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class Reward : GameData
    {
        private List<Currency> currencies;
        private List<Item> items;
        private List<Buff> buffs;
        private List<Cache> caches;
        private List<Unit> units;

        /// <summary>
        /// This constructor only sizes each list to the matching mold array length. The
        /// single-argument constructor then copies the values.
        /// </summary>
        public Reward(RewardMold mold, string type, string subtype) : base(type, subtype)
        {
            this.currencies = new List<Currency>(mold.currencies.GetSafeArrayDimension(0));
            this.items = new List<Item>(mold.items.GetSafeArrayDimension(0));
            this.buffs = new List<Buff>(mold.buffs.GetSafeArrayDimension(0));
            this.caches = new List<Cache>(mold.caches.GetSafeArrayDimension(0));
            this.units = new List<Unit>(mold.units.GetSafeArrayDimension(0));
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes to it show up here. All other lists
        /// start empty and the scalar gains keep their defaults.
        /// </summary>
        public Reward(List<Currency> currencies, string type, string subtype) : base(type, subtype)
        {
            this.currencies = currencies;
            this.items = new List<Item>(0);
            this.buffs = new List<Buff>(0);
            this.caches = new List<Cache>(0);
            this.units = new List<Unit>(0);
        }

        public Reward(RewardMold reward) : this(reward, reward.type, reward.subtype)
        {
            this.HeroXpGain = reward.hero_xp;
            this.AllianceCacheXpGain = reward.alliance_cache_xp;
            this.PurchaseXp = reward.purchase_xp;
            this.VipPointsGain = reward.vip_points;
            this.VipSecondsGain = reward.vip_seconds;
            this.BonusDailyReward = reward.bonus_daily_reward;
            this.BonusDailyDays = reward.bonus_daily_days;
            GameData.CopyArrayToList<CurrencyMold, Currency>(reward.currencies, this.currencies);
            GameData.CopyArrayToList<ItemMold, Item>(reward.items, this.items);
            GameData.CopyArrayToList<BuffMold, Buff>(reward.buffs, this.buffs);
            GameData.CopyArrayToList<CacheMold, Cache>(reward.caches, this.caches);
            GameData.CopyArrayToList<UnitMold, Unit>(reward.units, this.units);
        }

        /// <summary>
        /// Builds a currency-only reward with type and subtype "reward".
        /// </summary>
        public static Reward Create(List<Currency> currencies) => 
            new Reward(currencies, "reward", "reward");

        public List<Currency> GetCurrencies() => 
            this.currencies;

        public List<Buff> GetBuffs() => 
            this.buffs;

        public List<Item> GetItems() => 
            this.items;

        public List<Cache> GetCaches() => 
            this.caches;

        public List<Unit> GetUnits() => 
            this.units;

        /// <summary>
        /// Resolves the subtype to a RewardMold through MoldManager and builds the reward from it.
        /// </summary>
        public static Reward Create(string rewardSubtype)
        {
            RewardMold mold = MoldManager.Get().GetMold<RewardMold>(rewardSubtype);
            return new Reward(mold);
        }

        /// <summary>
        /// The priority is currencies, then items, buffs, units and finally hero XP. Caches and the
        /// other gains never appear, and only the first entry of a list is shown. For example, with
        /// no currencies and an item of quantity 5, the result is the formatted 5, then " x ", then
        /// the localized item name. An item or unit quantity of 0 or less shows only the name. With
        /// nothing set, the result is an empty string.
        /// </summary>
        public string GetRewardString()
        {
            if ((this.currencies != null) && (this.currencies.Count > 0))
            {
                Currency currency = this.currencies[0];
                return (CostUtils.LargeValueFormat(currency.Quantity) + " x " + LanguageContext.GetServerLanguageEntry(currency.Name));
            }
            if ((this.items != null) && (this.items.Count > 0))
            {
                Item item = this.items[0];
                return (((item.Quantity <= 0) ? string.Empty : (CostUtils.LargeValueFormat(item.Quantity) + " x ")) + LanguageContext.GetServerLanguageEntry(item.Name));
            }
            if ((this.buffs != null) && (this.buffs.Count > 0))
            {
                return "Buff";
            }
            if ((this.units != null) && (this.units.Count > 0))
            {
                Unit unit = this.units[0];
                return (((unit.Quantity <= 0L) ? string.Empty : (CostUtils.LargeValueFormat(unit.Quantity) + " x ")) + LanguageContext.GetServerLanguageEntry(unit.Name));
            }
            if (this.HeroXpGain > 0L)
            {
                return ("+" + CostUtils.LargeValueFormat(this.HeroXpGain) + " Hero XP");
            }
            return string.Empty;
        }

        public override string ToString() => 
            this.GetRewardString();

        /// <summary>
        /// An int not defined in RewardSource logs a warning and maps to RewardSource.Unknown. A
        /// defined int is cast directly.
        /// </summary>
        public static RewardSource GetRewardSource(int sourceCode)
        {
            if (!Enum.IsDefined(typeof(RewardSource), sourceCode))
            {
                LogUtils.LogWarning("Missing RewardSource Enum Value: " + sourceCode);
                return RewardSource.Unknown;
            }
            return (RewardSource) sourceCode;
        }

        public long HeroXpGain { get; set; }

        public long AllianceCacheXpGain { get; set; }

        public long PurchaseXp { get; set; }

        public long VipPointsGain { get; set; }

        public int VipSecondsGain { get; set; }

        public string BonusDailyReward { get; set; }

        public int BonusDailyDays { get; set; }
    }
}
