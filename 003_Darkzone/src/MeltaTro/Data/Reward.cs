/*
 * Represents what a player receives: lists of currencies, items, buffs, caches, units and
 * carriers, plus scalar gains such as hero XP and VIP points. A Reward is built from a RewardMold
 * (by the constructor, the explicit cast, or Create with a subtype looked up in MoldManager) or
 * from a bare currency list. The mold constructors run in a set order: the base call sizes the
 * lists, then the public mold constructor copies the scalars and fills the lists. GetRewardString
 * and ToString sum it up as one display line.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Localization;
using System.Collections.Generic;

namespace MeltaTro.Data
{
	public class Reward : GameData
	{
		private List<Currency> currencies;
		private List<Item> items;
		private List<Buff> buffs;
		private List<Cache> caches;
		
		private List<Unit> units;
		private List<Carrier> carriers;

		#region Abstract

		/// <summary>
		/// Only presizes the six lists from the mold arrays; nothing is copied here, because the
		/// chaining constructor fills them afterwards.
		/// </summary>
		public Reward( RewardMold mold, string type, string subtype ) : base( type, subtype )
		{
			currencies = new List<Currency>( mold.currencies.GetSafeArrayDimension() );
			items = new List<Item>( mold.items.GetSafeArrayDimension() );
			buffs = new List<Buff>( mold.buffs.GetSafeArrayDimension() );
			caches = new List<Cache>( mold.caches.GetSafeArrayDimension() );
			units = new List<Unit>( mold.units.GetSafeArrayDimension() );
			carriers = new List<Carrier>( mold.carriers.GetSafeArrayDimension() );
		}

		/// <summary>
		/// Keeps the caller's list itself rather than a copy, so later changes to that list show
		/// through GetCurrencies.
		/// </summary>
		public Reward( List<Currency> currencies, string type, string subtype ) : base( type, subtype )
		{
			this.currencies = currencies;
			items = new List<Item>( 0 );
			buffs = new List<Buff>( 0 );
			caches = new List<Cache>( 0 );
			units = new List<Unit>( 0 );
		}

		/// <summary>
		/// Chains to the presizing constructor first, so each CopyArrayToList call below has a list
		/// ready to fill.
		/// </summary>
		public Reward( RewardMold reward ) : this( reward, reward.type, reward.subtype )
		{
			HeroXpGain = reward.hero_xp;
			AllianceCacheXpGain = reward.alliance_cache_xp;
			PurchaseXp = reward.purchase_xp;
			VipPointsGain = reward.vip_points;
			VipSecondsGain = reward.vip_seconds;

			BonusDailyReward = reward.bonus_daily_reward;
			BonusDailyDays = reward.bonus_daily_days;
			
			CopyArrayToList<CurrencyMold, Currency>( reward.currencies, currencies );
			CopyArrayToList<ItemMold, Item>( reward.items, items );
			CopyArrayToList<BuffMold, Buff>( reward.buffs, buffs );
			CopyArrayToList<CacheMold, Cache>( reward.caches, caches );
			CopyArrayToList<UnitMold, Unit>( reward.units, units );
			CopyArrayToList<CarrierMold, Carrier>( reward.carriers, carriers );
		}

		//------------------------------------------------

		public long HeroXpGain
		{
			get;
			set;
		}

		public long AllianceCacheXpGain
		{
			get;
			set;
		}

		public long PurchaseXp
		{
			get;
			set;
		}

		public long VipPointsGain
		{
			get;
			set;
		}

		public int VipSecondsGain
		{
			get;
			set;
		}

		public string BonusDailyReward
		{
			get;
			set;
		}

		public int BonusDailyDays
		{
			get;
			set;
		}

		#region Cast

		public static explicit operator Reward( RewardMold mold )
		{
			if (mold == null)
			{
				return null;
			}

			return new Reward( mold );
		}

		#endregion // Cast

		public static Reward Create( List<Currency> currencies )
		{
			return new Reward( currencies, "reward", "reward" );
		}

		#endregion // Abstract

		/// <summary>
		/// Get Currencies
		/// </summary>
		public List<Currency> GetCurrencies()
		{
			return currencies;
		}

		/// <summary>
		/// Get Buffs
		/// </summary>
		public List<Buff> GetBuffs()
		{
			return buffs;
		}

		/// <summary>
		/// Get Items
		/// </summary>
		public List<Item> GetItems()
		{
			return items;
		}


		/// <summary>
		/// Get Caches
		/// </summary>
		public List<Cache> GetCaches()
		{
			return caches;
		}


		/// <summary>
		/// Get Units
		/// </summary>
		public List<Unit> GetUnits()
		{
			return units;
		}

		//------------------------------------------------

		/// <summary>
		/// Create a reward by it's subtype.  This is just a handy way to reference rewards so we don't have to bake references in code.
		/// </summary>
		public static Reward Create( string rewardSubtype )
		{
			var m = MoldManager.Get().GetMold<RewardMold>( rewardSubtype );

			Reward r = new Reward( m );

			return r;
		}

		/// <summary>
		/// Picks the first non-empty source in a fixed order: currencies, items, buffs, units, then
		/// hero XP. Caches, carriers and the other gains never appear. Only the first entry of the
		/// chosen list is shown. For example, an item entry with quantity 0 shows just its
		/// localized name, while quantity 5 shows the formatted 5, then " x ", then the name. With
		/// nothing to show, the result is an empty string.
		/// </summary>
		public string GetRewardString()
		{
			if (currencies != null && currencies.Count > 0)
			{
				var reward = currencies[0];
				return string.Format( "{0} x {1}", CostUtils.LargeValueFormat( reward.Quantity ), reward.Name.GetServerLanguageEntry() );
			}
			if (items != null && items.Count > 0)
			{
				var reward = items[0];
				return string.Format( "{0}{1}", reward.Quantity > 0 ? CostUtils.LargeValueFormat( reward.Quantity ) + " x " : string.Empty, reward.Name.GetServerLanguageEntry() );
			}
			if (buffs != null && buffs.Count > 0)
			{
				return "Buff";
			}
			if (units != null && units.Count > 0)
			{
				var reward = units[0];
				return string.Format( "{0}{1}", reward.Quantity > 0 ? CostUtils.LargeValueFormat( reward.Quantity ) + " x " : string.Empty, reward.Name.GetServerLanguageEntry() );
			}

			if (HeroXpGain > 0)
			{
				return string.Format( "+{0} Hero XP", CostUtils.LargeValueFormat( HeroXpGain ) );
			}

			return string.Empty;
		}

        public override string ToString()
        {
            return GetRewardString();
        }
        
        /// <summary>
        /// Checks a raw code against the RewardSource values; an undefined code logs a warning and
        /// falls back to RewardSource.Unknown instead of producing an unnamed enum value.
        /// </summary>
        public static RewardSource GetRewardSource(int sourceCode)
        {
			if (!System.Enum.IsDefined(typeof(RewardSource), sourceCode))
			{
				LogUtils.LogWarning("Missing RewardSource Enum Value: " + sourceCode);
				return RewardSource.Unknown;
			}

			return (RewardSource)sourceCode;
        }
    }
}
