/*
 * Computes carrying capacity and stage durations for marches. CalculateLoad feeds both
 * CalculateGatherTime and CalculateShardLoad. GetStageTime dispatches on the march stage to the
 * march duration, the gather simulation or a fixed combat time. Gather and combat times are in
 * seconds, since the hourly gather rates are divided by 3600.
 */
using Darkzone.Matchmaking;
using System;
using BelsaNex.ClientUnity.Data;
using UnityEngine;

namespace Darkzone.Game.Data
{
    public static class MarchExtensions
    {
        /// <summary>
        /// Stat key read from the march for the carrier load bonus.
        /// </summary>
        public static readonly string MarchStatLoad = "march_load_modifier";
        /// <summary>
        /// Fixed interaction time for combat intents, in the same seconds as the gather time.
        /// </summary>
        public const long MarchCombatInteractTime = 3;

        /// <summary>
        /// Without a carrier, the owner-based load from MarchUtils is used as is. With a carrier,
        /// the unmodified load gets the march's load stat added as a floored fraction: load 1000
        /// with modifier 0.25 gives 1000 + 250 = 1250.
        /// </summary>
        public static long CalculateLoad(this March march)
        {
            Player owner = march.GetOwner();

            if (!march.CarrierId.HasUniqueId())
            {
                return MarchUtils.CalculateMarchLoad(owner, march.units, march.Hero);
            }

            long load = MarchUtils.CalculateMarchLoadNoModifier(owner, march.units, march.Hero);
            float carrierMarchStatLoadModifier = march.GetMarchStatValue(MarchStatLoad);
            long carrierMarchStatLoadIncrease = (long)Mathf.Floor(carrierMarchStatLoadModifier * load);
            return load + carrierMarchStatLoadIncrease;
        }

        /// <summary>
        /// A returned march reports the marching duration instead of 0, so its trip length stays
        /// available.
        /// </summary>
        public static long GetStageTimeDuration(this March march)
        {
            return GetStageTime(march, march.Stage == MarchStage.Returned ? MarchStage.Marching : march.Stage);
        }

        /// <summary>
        /// Returned takes no time; any stage not handled here logs a warning and also returns 0.
        /// </summary>
        public static long GetStageTime(this March march, MarchStage stage)
        {
            if (stage == MarchStage.Returned)
            {
                return 0;
            }

            if (stage == MarchStage.Marching || stage == MarchStage.Returning)
            {
                return march.CalculateMarchDuration();
            }

            if (stage == MarchStage.Interacting)
            {
                return GetInteractingTime(march);
            }

            LogUtils.LogWarning("Missing stage time: " + stage);
            return 0;
        }

        private static long GetInteractingTime(this March march)
        {
            // Contest is checked before the combat test, so it gets 0 even if IsCombatIntent would
            // accept it.
            if (march.Intent == MarchIntent.Gather)
            {
                return GetGatherTime(march);
            }
            if (march.Intent == MarchIntent.Contest)
            {
                return 0;
            }
            if (MarchUtils.IsCombatIntent(march.Intent))
            {
                return MarchCombatInteractTime;
            }
            return 0;
        }

        private static long GetGatherTime(this March march)
        {
            // No location at the destination means nothing to gather, so the time is 0.
            Location location = MarchUtils.GetDestinationLocation(march.DestinationX, march.DestinationY);
            if (location == null)
            {
                return 0;
            }

            long gatherTime = CalculateGatherTime(march, location);
            return gatherTime;
        }

        /// <summary>
        /// Simulates how long it will take to gather all the possible resources in a region
        /// </summary>
        public static long CalculateGatherTime(this March march, Location location)
        {
            if (location == null)
            {
                LogUtils.LogError("Location should not be null!");
                return 0;
            }

            Player owner = march.GetOwner();
            // The stat is a bonus fraction added to the base rate. Without a controller it is 0,
            // which leaves the rate unchanged.
            float gatherMultiplier = owner.Controller != null ? owner.GetStatValue("march_gather_modifier") : 0f;

            long marchLoad = march.CalculateLoad();
            long gatherTime = 0;

            // Fills the load currency by currency in list order. Each currency takes min(remaining
            // load, quantity) at its boosted rate, and once the load is used up, later currencies
            // add 0. Example with load 5000 and multiplier 0.5: a first currency of 3000 at 3600/h
            // runs at 1.5/s and takes 2000 s; a second of 4000 at 7200/h runs at 3/s, and the 2000
            // load left takes 667 s after ceiling; total 2667.
            if (marchLoad > 0)
            {
                var currencies = location.CurrencySet.GetCurrencies();
                for (int i = 0; i < currencies.Count; ++i)
                {
                    Currency currency = currencies[i];
                    var oneHourCurrency = location.currenciesPerHour.Get(currency.Subtype);

                    // A currency without an hourly rate is skipped and uses none of the load.
                    if (oneHourCurrency == null)
                    {
                        LogUtils.LogError("Currency per seconds in missing: " + currency.Subtype);
                        continue;
                    }
                    float resourcePerSecond = oneHourCurrency.Quantity / 3600f;
                    resourcePerSecond += resourcePerSecond * gatherMultiplier;

                    long resourcesToGatherl = Math.Min(marchLoad, currency.Quantity);
                    gatherTime += (long) Math.Ceiling(resourcesToGatherl/resourcePerSecond);
                    marchLoad -= resourcesToGatherl;
                }
            }

            return gatherTime;
        }

        /// <summary>
        /// Converts load into shard units by dividing by the premium gather multiplier and
        /// flooring: load 1250 with multiplier 5 gives 250.
        /// </summary>
        public static long CalculateShardLoad(this March march)
        {
            float shardToOneLoadMultiplier = 1f / MarchUtils.GetPremiumGatherMultiplier();
            return (long) Math.Floor(CalculateLoad(march) * shardToOneLoadMultiplier);
        }
    }
}
