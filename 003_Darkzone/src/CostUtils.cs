/*
 * Checks whether the current player can pay a cost, prices costs and durations in premium
 * currency, formats numbers and percentages for display, and totals currency-generation modifiers.
 * Premium pricing recurses from an item's own purchase costs down to currency costs, which are
 * priced by greedy walks over fixed band tables. Time pricing follows the same greedy pattern with
 * its own tables. The modifier helpers all read the player from Player.GetCurrentPlayer and match
 * stats or buffs against the subtype string that GetCurrencyModifierStat returns for a currency
 * type.
 */
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BelsaNex.ClientUnity.Core;

public static class CostUtils {
	
	public static bool CanAffordCost(Cost cost, long multiplier = 1) {
		return CanAffordCost (cost.Subtype, cost.TargetSubtype, cost.Quantity, multiplier);
	}

	public static bool CanAffordCost(CostMold cost, long multiplier = 1) {
		return CanAffordCost (cost.subtype, cost.target_subtype, cost.quantity, multiplier);
	}

	/// <summary>
	/// Returns false when there is no current player, and logs an error and returns false for any
	/// subtype other than "currency" or "item". The amount checked is quantity times multiplier, so
	/// 50 with multiplier 3 checks for 150.
	/// </summary>
	public static bool CanAffordCost(String subtype, String targetSubtype, long quantity, long multiplier = 1) {
		Player player = Player.GetCurrentPlayer ();

		if (player == null)
			return false;

		long total = quantity * multiplier;

		switch (subtype) {
		case "currency":
			return player.CurrencySet.CanSubtract (targetSubtype, total);
		case "item":
			// The item count API takes an int, so the long total is narrowed here.
			return player.Inventory.HasItem (targetSubtype, (int)total);
		}

		LogUtils.LogError ("You cannot pay the required cost of " + total + " x " + subtype + " " + targetSubtype);
		return false;
	}

	/// <summary>
	/// Only the first cost in the list is inspected. A null or empty list gives Shards with failed
	/// false. A first entry that is null or not a currency gives Shards with failed true. Otherwise
	/// EnumUtils decides both the type and the flag.
	/// </summary>
	public static CurrencyType GetPrimaryCurrencyType (List<Cost> costs, out bool failed) {
		failed = false;

		if (costs == null || costs.Count == 0)
			return CurrencyType.Shards;
		
		Cost cost = costs[0];

		if (cost == null || !cost.IsCurrency ()) {
			failed = true;
			return CurrencyType.Shards;
		}

		return EnumUtils.GetCurrencyType (cost.TargetSubtype, out failed);
	}

	public static long GetCostInPremium(Cost cost, bool unit) {
		return GetCostInPremium (cost.Subtype, cost.TargetSubtype, cost.Quantity, unit);
	}

	/// <summary>
	/// Unknown subtypes fall through and price at 0. For "item", each of the item's level-0
	/// purchase costs is priced recursively and multiplied by quantity, so nested item costs
	/// resolve down to currency. A premium currency prices at its own quantity. Other currencies go
	/// through the band table chosen by the unit flag and rarity.
	/// </summary>
	public static long GetCostInPremium(String subtype, String targetSubtype, long quantity, bool unit) {
		long cost = 0;

		switch (subtype) {
		case "item":
			Item item = Item.CreateItem (targetSubtype);
			List<Cost> itemCosts = item.GetCosts(0);

			if (itemCosts.Count == 0) {
				LogUtils.LogWarning ("Cannot get premium cost for item " + targetSubtype + " as it cannot be purchased.");
				return 0;
			}

			for (int i = 0; i < itemCosts.Count; i++) {
				Cost itemCost = itemCosts [i];
				cost += (GetCostInPremium (itemCost, unit) * quantity);
			}

			break;
		case "currency":
			Currency currency = Currency.Create (targetSubtype, 0);

			if (currency.Premium)
				return quantity;

			List<KeyValue> timeBands;

			if (unit) {
				timeBands = currency.Rare ? UnitCurrencyBandsRare : UnitCurrencyBandsRegular;
			} else {
				timeBands = currency.Rare ? CurrencyBandsRare : CurrencyBandsRegular;
			}

			cost += GetCurrencyBandCost (quantity, timeBands);
			break;
		}

		return cost;
	}

	/// <summary>
	/// One band entry: key is the band size in currency units and value is its premium price.
	/// GetCurrencyBandCost reads them in list order.
	/// </summary>
	private class KeyValue {
		public int key;
		public int value;

		public KeyValue (int key, int value) {
			this.key = key;
			this.value = value;
		}
	}

	/// <summary>
	/// Bands are listed largest first, which the greedy walk in GetCurrencyBandCost relies on to
	/// use big bands before small ones.
	/// </summary>
	private static List<KeyValue> CurrencyBandsRegular = new List<KeyValue>() {
		new KeyValue (6000000, 6600),
		new KeyValue (2000000, 2400),
		new KeyValue (500000, 800),
		new KeyValue (150000, 320),
		new KeyValue (30000, 80)
	};

	private static List<KeyValue> CurrencyBandsRare = new List<KeyValue>() {
		new KeyValue (600000, 6600),
		new KeyValue (200000, 2400),
		new KeyValue (50000, 800),
		new KeyValue (15000, 320),
		new KeyValue (3000, 80)
	};

	private static List<KeyValue> UnitCurrencyBandsRegular = new List<KeyValue>() {
		new KeyValue (6000000, 330),
		new KeyValue (2000000, 120),
		new KeyValue (500000, 40),
		new KeyValue (150000, 16),
		new KeyValue (30000, 4)
	};

	private static List<KeyValue> UnitCurrencyBandsRare = new List<KeyValue>() {
		new KeyValue (600000, 330),
		new KeyValue (200000, 120),
		new KeyValue (50000, 40),
		new KeyValue (15000, 16),
		new KeyValue (3000, 4)
	};

	/// <summary>
	/// Extension method on long. A missing config or en-US uses the n0 standard format, which
	/// groups thousands by the current culture. The four listed languages group with spaces from
	/// 10000 up, so 1234 prints plainly. Any other language gets the bare digits.
	/// </summary>
	public static string LargeValueFormat(this long quantity) {

        string quantityString;

        BelsaNex.ClientUnity.Config.Client.ConfigFile configFile = GameManager.Instance.ConfigFile;
        if (configFile == null || configFile.Language.Equals("en-US"))
        {
            quantityString = String.Format("{0:n0}", quantity); //prettify with thousands
        }
        else if (configFile.Language.Equals("fr-FR") || configFile.Language.Equals("ru-RU") || configFile.Language.Equals("es-ES") || configFile.Language.Equals("de-DE"))
        {
            if (quantity > 9999)
            {
                quantityString = String.Format("{0:### ### ### ###}", quantity);
            }
            else
            {
                quantityString = quantity.ToString();
            }

            // The space-grouped pattern can leave leading whitespace for numbers shorter than its
            // placeholders. At most two leading whitespace characters are removed here.
            if (quantityString.Length > 0 && Char.IsWhiteSpace(quantityString, 0))
            {
                if (Char.IsWhiteSpace(quantityString, 1))
                {
                    quantityString = quantityString.Substring(2);
                }
                else
                {
                    quantityString = quantityString.Substring(1);
                }
            }
        }
        else
        {
            quantityString = quantity.ToString();
        }

        return quantityString;
    }

	/// <summary>
	/// Rounds to the nearest whole percent. For example, current 1 and max 3 give 0.333, which
	/// becomes 33.
	/// </summary>
	public static int GetPercentage(float current, float max) {
		float percentage = current / max;
		int percentageFormatted = Mathf.RoundToInt(percentage * 100); //Convert from 0 to 1, then to 0 to 100
		return percentageFormatted;
	}

	///////////////////////////////////////////////
	// Value Display Formatting
	//

	public static string DisplayUnsignedValue(int value) {
		string returnValue = value + "";

		return returnValue;
	}

	public static string DisplayPercentageUnsigned(long value) {
		string returnValue = value + "%";

		return returnValue;
	}

	public static string DisplayDoublePercentage(double value) {
		string returnValue = (value * 100) + "%";

		return returnValue;
	}

    public static string DisplayDoublePercentageRound1DP(double value)
    {
        // Math.Round with no mode uses banker's rounding at the midpoint.
        string returnValue = Math.Round(value * 100, 1) + "%";

        return returnValue;
    }

    /// <summary>
    /// Truncates toward negative infinity at one decimal instead of rounding. For example, 0.12345
    /// becomes 12.345, then 123.45, floored to 123, giving "12.3%".
    /// </summary>
    public static string DisplayDoublePercentageFloor1DP(double value)
    {
        value = value * 100;
        string returnValue = (Math.Floor(value * 10) / 10) + "%";

        return returnValue;
    }

    public static string DisplayBracketPercentage(int value) {
		string returnValue = "[" + value + "%]";

		return returnValue;
	}

	/// <summary>
	/// Adds value to baseValue before scaling. For example, -0.25 with the default base of 1 gives
	/// 0.75, shown as "75%".
	/// </summary>
	public static string DisplayNegativePercentage(double value, double baseValue = 1) {
		baseValue += value;
		baseValue *= 100;
		string returnValue = baseValue + "%";

		return returnValue;
	}

	/// <summary>
	/// The sign is printed separately with a space. For example, 0.125 gives "+ 12.5%", -0.05 gives
	/// "- 5%", and 0 gives "0%".
	/// </summary>
	public static string DisplayModifierAsSignedPercentage(double value) {
		value *= 100;

		if (value > 0)
			return "+ " + Math.Round(value, 1) + "%";
		else if (value == 0)
			return Math.Round(value, 1) + "%";

		return "- " + Math.Round(-value, 1) + "%";
	}

	/// <summary>
	/// Drops the first character of the rounded text before adding "+ ". For example, -0.05 becomes
	/// "-5%", then "5%", then "+ 5%".
	/// </summary>
	public static string DisplayModifierAsPositivePercentageWithStrip(double value) {
		value *= 100;
		string returnValue = Math.Round(value, 1) + "%";
		returnValue = returnValue.Remove (0, 1);
		returnValue = "+ " + returnValue;
		return returnValue;
	}

	/// <summary>
	/// Shows the absolute value, unrounded, always with a plus sign.
	/// </summary>
	public static string DisplayModifierAsPositiveDecimalPercentage(double value) {
		value *= 100;

		if (value < 0) {
			value *= -1;
		}

		return "+ " + value + "%";
	}
		
	public static string DisplayModifierAsNeutralPercentage(double value) {
		value *= 100;
		string returnValue = value + "%";

		return returnValue;
	}

	public static string DisplayModifierAsNegativePercentage(double value) {
		value *= 100;
		string returnValue = "- " + value + "%";

		return returnValue;
	}

	///////////////////////////////////////////////
	// Time Cost
	//

	private static long GetCurrencyBandCost(long seconds, List<KeyValue> timeBands) {
		long price = 0;

		for (int i = 0; i < timeBands.Count; i++) {
			KeyValue timeBand = timeBands [i];
			int currBandSeconds = timeBand.key;
			int currBandPrice = timeBand.value;

			while (seconds >= currBandSeconds) {
				price += currBandPrice;
				seconds -= currBandSeconds;
			}
		}

		if (seconds > 0L) {
			price += timeBands[timeBands.Count - 1].value;
		}

		return price;
	}

	/// <summary>
	/// tierDown is the remaining-seconds threshold above which the band is charged. It sits below
	/// timeSeconds, so a band can be charged for less than its full length.
	/// </summary>
	private class CostTimeBand {
		public int timeSeconds;
		public int price;
		public int tierDown;

		public CostTimeBand (int timeSeconds, int price, int tierDown) {
			this.timeSeconds = timeSeconds;
			this.price = price;
			this.tierDown = tierDown;
		}
	}

	/// <summary>
	/// Ordered longest first. The final band's tierDown of 0 makes any positive remainder be
	/// charged there.
	/// </summary>
	private static List<CostTimeBand> TimeBands = new List<CostTimeBand>() {
		new CostTimeBand (864000, 27500, 793440),
		new CostTimeBand (259200, 8800, 238860),
		new CostTimeBand (86400, 3000, 69120),
		new CostTimeBand (54000, 2000, 40140),
		new CostTimeBand (28800, 1300, 22140),
		new CostTimeBand (10800, 600, 7560),
		new CostTimeBand (3600, 260, 1620),
		new CostTimeBand (900, 140, 720),
		new CostTimeBand (180, 30, 0),
	};

	private static List<CostTimeBand> UnitTimeBands = new List<CostTimeBand>() {
		new CostTimeBand (864000, 2750, 793440),
		new CostTimeBand (259200, 880, 238860),
		new CostTimeBand (86400, 300, 69120),
		new CostTimeBand (54000, 200, 40140),
		new CostTimeBand (28800, 130, 22140),
		new CostTimeBand (10800, 60, 7560),
		new CostTimeBand (3600, 26, 1620),
		new CostTimeBand (900, 14, 720),
		new CostTimeBand (180, 3, 0),
	};

	public static long GetTimeCost(long seconds, bool unit = false) {
		return GetTimeCost (seconds, unit ? UnitTimeBands : TimeBands);
	}

    // Alms (formally Alliance) are 25 times the price of GetTimeCost
	public static long GetTimeAllianceCost(long seconds, bool unit = false)
	{
		long gemCost = GetTimeCost (seconds, unit ? UnitTimeBands : TimeBands);
		return (25 * gemCost);
    }

	/// <summary>
	/// Unlike GetCurrencyBandCost, a band is charged whenever the remaining seconds exceed
	/// tierDown, so seconds can go negative. With TimeBands, 4000 charges the 3600 band for 260,
	/// leaving 400. The 180 band then charges three times for 90, ending at -140, for a total of
	/// 350.
	/// </summary>
	private static long GetTimeCost(long seconds, List<CostTimeBand> timeBands) {
		long price = 0;

		for (int i = 0; i < timeBands.Count; i++) {
			CostTimeBand timeBand = timeBands [i];
			int currBandSeconds = timeBand.timeSeconds;
			int currBandPrice = timeBand.price;
			int tierDown = timeBand.tierDown;

			while (seconds > tierDown) {
				price += currBandPrice;
				seconds -= currBandSeconds;
			}
		}

		if (seconds > 0L) {
			price += timeBands[timeBands.Count - 1].price;
		}

		return price;
	}

	/// <summary>
	/// Keeps the fill fraction inside 0.01 to 0.99. Ratios below 0.011 snap to 0.01, so a bar never
	/// looks empty or full.
	/// </summary>
	public static float UpdateSlider(long currentValue, long maximumValue) {
		float sliderAmount = (float)currentValue / maximumValue;

		if (sliderAmount < 0.011f) {
			sliderAmount = 0.01f;
		} else if(sliderAmount > 0.99) {
			sliderAmount = 0.99f;
		}
		return sliderAmount;
	}

	/// <summary>
	/// Builds fresh CostMold objects, so the mold's own costs are left unchanged. Each copy keeps
	/// the subtype and target and scales quantity by unitQuantity.
	/// </summary>
	public static CostMold[] MultiplyUnitCosts(String unitSubtype, long unitQuantity) {
		UnitMold unitMold = BelsaNex.ClientUnity.Data.MoldManager.Get().GetMold<UnitMold> ("unit", unitSubtype);
		CostMold[] costs = new CostMold[unitMold.costs.Length];

		for (int i = 0; i < costs.Length; ++i) {
			costs [i] = new CostMold ();
			costs [i].quantity = unitMold.costs [i].quantity * unitQuantity;
			costs [i].subtype = unitMold.costs [i].subtype;
			costs [i].target_subtype = unitMold.costs [i].target_subtype;
		}

		return costs;
	}

	/// <summary>
	/// Sums the Modifier of every matching stat across the current level of every research entry,
	/// so several research lines stack additively.
	/// </summary>
	public static double GetResearchModifierValue (CurrencyType currencyType)
	{
		double cus = 0.0;

		Player player = Player.GetCurrentPlayer();
		List<Research> research = player.GetResearch();
		string statSubtype = CostUtils.GetCurrencyModifierStat(currencyType);

		for (int i = 0; i < research.Count; ++i)
		{
			ILevel lvl = research[i].GetCurrentLevel();
			List<MeltaTro.Data.Stat> stats = lvl.GetStats();

			for (int j = 0; j < stats.Count; ++j)
			{
				MeltaTro.Data.Stat stat = stats[j];
				if (stat.Subtype.Equals(statSubtype))
				{
					double modifier = stat.Modifier;
					cus += modifier;
				}
			}
		}

		return cus;
	}

	/// <summary>
	/// Returns 0 when the player has no hero or the hero is not alive. Otherwise it sums matching
	/// stats over the current level of every skill.
	/// </summary>
	public static double GetHeroSkillModifierValue (CurrencyType currencyType)
	{
		double cus = 0.0;

		Player player = Player.GetCurrentPlayer();
		Hero hero = player.GetHero();

		if (hero == null || player.IsHeroAlive () == false)
			return cus;

		List<HeroSkill> skills = hero.GetSkills();
		string statSubtype = CostUtils.GetCurrencyModifierStat(currencyType);

		for (int i = 0; i < skills.Count; ++i)
		{
			ILevel lvl = skills[i].GetCurrentLevel();
			List<MeltaTro.Data.Stat> stats = lvl.GetStats();

			for (int j = 0; j < stats.Count; ++j)
			{
				MeltaTro.Data.Stat stat = stats[j];
				if (stat.Subtype.Equals(statSubtype))
				{
					double modifier = stat.Modifier;
					cus += modifier;
				}
			}
		}

		return cus;
	}

	/// <summary>
	/// Uses only the first buff whose subtype matches and whose modifier is positive, and floors
	/// modifier times income. For example, 0.25 on 90 gives 22.
	/// </summary>
	public static long GetBoostBonus(CurrencyType currencyType, long baseIncome)
	{
		Player player = Player.GetCurrentPlayer();
		string modifierSubType = CostUtils.GetCurrencyModifierStat(currencyType);

		List<Buff> buffs = player.BuffManager.GetBuffs();
		long bonusIncome = 0;

		for (int i = 0; i < buffs.Count; i++)
		{
			Buff buff = buffs[i];
			if (buff.Subtype.Equals(modifierSubType))
			{
				if (buff.Modifier > 0)
				{
					bonusIncome = (long)Math.Floor(buff.Modifier * baseIncome);
					break;
				}
			}
		}

		return bonusIncome;
	}

	/// <summary>
	/// Counterpart of GetBoostBonus for the first matching negative modifier. Flooring a negative
	/// product moves it further from zero, so -0.5 on 5 gives -3.
	/// </summary>
	public static long GetPenalty(CurrencyType currencyType, long baseIncome)
	{
		Player player = Player.GetCurrentPlayer();
		string modifierSubType = CostUtils.GetCurrencyModifierStat(currencyType);

		List<Buff> buffs = player.BuffManager.GetBuffs();
		long penalty = 0;

		for (int i = 0; i < buffs.Count; i++)
		{
			Buff buff = buffs[i];
			if (buff.Subtype.Equals(modifierSubType))
			{
				if (buff.Modifier < 0)
				{
					penalty = (long)Math.Floor(buff.Modifier * baseIncome);
					break;
				}
			}
		}

		return penalty;
	}

	/// <summary>
	/// The player's VIP level indexes the level list directly. Every matching stat overwrites the
	/// result, so the last match wins.
	/// </summary>
	public static long GetVipBonus(CurrencyType currencyType, long baseIncome)
	{
		Player player = Player.GetCurrentPlayer();
		string modifierSubType = CostUtils.GetCurrencyModifierStat(currencyType);

		int level = player.GetVipLevel();
		IList<VipLevel> vipLevels = player.GetVipLevels();
		List<MeltaTro.Data.Stat> stats = vipLevels[level].GetStats();

		long bonusIncome = 0;

		for (int i = 0; i < stats.Count; i++)
		{
			MeltaTro.Data.Stat stat = stats[i];
			if (stat.Subtype.Equals(modifierSubType))
			{
				bonusIncome = (long)Math.Floor(stat.Modifier * baseIncome);
			}
		}

		return bonusIncome;
	}

	/// <summary>
	/// Currency types without a case here get null.
	/// </summary>
	public static string GetCurrencyModifierStat(CurrencyType currencyType)
	{
		switch (currencyType)
		{
			case CurrencyType.Tech:
				return "currency3_generate_modifier";
			case CurrencyType.Food:
				return "currency4_generate_modifier";
			case CurrencyType.Oil:
				return "currency5_generate_modifier";
			case CurrencyType.Alloy:
				return "currency6_generate_modifier";
			case CurrencyType.Neutronium:
				return "currency7_generate_modifier";
			default:
				return null;
		}
	}
}
