/*
 * Extension methods on March that work out how much a march can carry and how long each stage
 * lasts. CalculateLoad is the base value: CalculateGatherTime spends it across a location's
 * currencies, and CalculateShardLoad converts it with the premium gather multiplier.
 * GetStageTimeDuration sends the current stage to GetStageTime. That routes marching and returning
 * to the march duration and interacting to the intent-based time, which for gathering ends in
 * CalculateGatherTime. No state is shared beyond the two constants.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System;
using System.Collections.Generic;

namespace MeltaTro.Data
{
    public static class MarchExtensions
    {
		/// <summary>
		/// Fixed interacting time returned for combat intents, in the same unit as the other stage
		/// times.
		/// </summary>
		public const long MarchCombatInteractTime = 3;

        public static readonly string MarchStatLoad = "march_load_modifier";

        /// <summary>
        /// With no carrier, the load comes from CalculateMarchLoad. With a carrier, the unmodified
        /// load is raised by the carrier's load stat, floored: a base of 1000 with a stat of 0.25
        /// gives 1000 + 250 = 1250.
        /// </summary>
        public static long CalculateLoad(this March march)
        {
            Player player = march.GetOwner();

            if (!march.CarrierId.HasUniqueId())
            {
                return MarchValidationUtils.CalculateMarchLoad(player, march.units, march.Hero);
            }

            long marchLoad = MarchValidationUtils.CalculateMarchLoadNoModifier(player, march.units, march.Hero);
            double load = march.GetMarchStatValue(MarchStatLoad);
            long carrierLoad = (long) Math.Floor(load * marchLoad);

            return marchLoad + carrierLoad;

        }

        public static long GetStageTimeDuration(this March march)
        {
            // An unset stage is treated as Marching, so a fresh march still reports its travel
            // time.
            return GetStageTime(march, march.Stage == default(MarchStage) ? MarchStage.Marching : march.Stage);
        }

        public static long GetStageTime(this March march, MarchStage stage)
        {
            // Only reachable when called directly with an unset stage, since GetStageTimeDuration
            // replaces it first.
            if (stage == default(MarchStage)) return 0;

            switch (stage)
            {
                case MarchStage.Marching:
                case MarchStage.Returning:
                    return march.CalculateMarchDuration();
                case MarchStage.Interacting:
                    return GetInteractingTime(march);
            }

            // Any other stage has no timing rule and yields 0 after a warning.
            LogUtils.LogWarning("Missing stage time: " + stage);
	        return 0;
        }

        private static long GetInteractingTime(this March march)
        {
           if (march.Intent == MarchIntent.Gather) return GetGatherTime(march);
	        // Contest is tested before IsCombatIntent, so it gets 0 whatever the combat test would
	        // say.
	        if (march.Intent == MarchIntent.Contest) return 0;
	        if (MarchUtils.IsCombatIntent(march.Intent)) return MarchCombatInteractTime;
	        return 0;
        }

        private static long GetGatherTime(this March march)
        {
	        Location location = MarchValidationUtils.GetDestinationLocation(march);
	        if (location == null) return 0;
	        long totalTime = CalculateGatherTime(march, location);
	        return totalTime;
        }

        /// <summary>
        /// Fills the load greedily over the currencies in set order, adding ceil(taken / boosted
        /// rate per second) for each. Example: load 1000, modifier 0.5; A holds 600 at 3600/h, so
        /// 1.5/s and 400 s. That leaves 400 load. B holds 800 at 7200/h, so 3/s and ceil(133.3) =
        /// 134 s. The total is 534.
        /// </summary>
        public static long CalculateGatherTime(this March march, Location location)
        {
            if (location == null)
            {
                LogUtils.LogError("Location should not be null!");
                return 0;
            }
            
            Player player = march.GetOwner();
            // Without a controller the modifier is 0, which leaves the rate unchanged.
            double gatherModifier = player.Controller != null ? player.GetStatValue("march_gather_modifier") : 0;
            long marchLoad = march.CalculateLoad();
            long totalTime = 0;
            // A zero or negative load yields 0 without touching the currencies.
            if (marchLoad > 0)
            {
                List<Currency> currencies = location.CurrencySet.GetCurrencies();
                for (int i = 0; i < currencies.Count; i++)
                {
                    Currency currency = currencies[i];
                    Currency currencyPerHour = location.currenciesPerHour.Get(currency.Subtype);
                    if (currencyPerHour == null)
                    {
                        LogUtils.LogError("Currency per seconds in missing: " + currency.Subtype);
                        // A currency with no rate is skipped, and its share of the load stays for
                        // the next currency.
                        continue;
                    }
                    double currencyPerSecond = (double)currencyPerHour.Quantity / 3600;
					currencyPerSecond = currencyPerSecond + currencyPerSecond * gatherModifier;
                    // Takes no more than is left to carry or than the location holds, whichever is
                    // smaller.
                    long loadOfCurrency = Math.Min(marchLoad, currency.Quantity);
                    totalTime += (long)Math.Ceiling(loadOfCurrency / currencyPerSecond);
                    marchLoad -= loadOfCurrency;
                }
            }

            return totalTime;
        }

	    public static long CalculateShardLoad(this March march)
	    {
		    // The reciprocal of the premium multiplier, so a multiplier of 4 turns a load of 1000
		    // into 250 shards.
		    float conversion = 1 / MarchUtils.GetPremiumGatherMultiplier();
		    long shardLoad = (long) Math.Floor(march.CalculateLoad() * conversion);

		    return shardLoad;
	    }
	}
}
