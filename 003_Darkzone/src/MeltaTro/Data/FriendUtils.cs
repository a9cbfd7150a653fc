/*
 * Computes friend-collection values: the daily collect limit, read from a player stat, and the
 * premium currency a friend collection grants. Both fall back to fixed values when player, stat or
 * city data is missing.
 */
using BelsaNex.ClientUnity.Data;
using System;

namespace MeltaTro.Data
{
    public class FriendUtils
    {
        public FriendUtils()
        {
        }

        public static int GetFriendCollectLimit()
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null)
            {
                // The default limit of 10 applies when there is no current player, and again when
                // the stat is missing.
                return 10;
            }

            Stat stat = player.CalculateStat("friend_daily_collects");
            return stat == null ? 10 : (int)stat.CalculateValue();
        }

        public static long CalculateFriendPremiumCurrency(Player player, Player targetPlayer)
        {
            if (player == null || targetPlayer == null)
            {
                LogUtils.LogError("Null parameter [player=" + player + ", targetPlayer=" + targetPlayer + "]");
                return 0;
            }

            // The target's headquarters level, floored at 1, selects which level of the collecting
            // player's own headquarters supplies the reward.
            int headquartersLevel = 1;

            City targetCity = targetPlayer.GetHome();
            if (targetCity != null)
            {
                Structure targetHeadquarters = targetCity.GetStructureByBuildingType(StructureType.Headquarters);
                if (targetHeadquarters != null)
                    headquartersLevel = targetHeadquarters.Level;
            }

            if (headquartersLevel < 1)
                headquartersLevel = 1;

            long totalPremiumCurrencyGranted = 0;

            City city = player.GetHome();
            if (city != null)
            {
                Structure headquarters = city.GetStructureByBuildingType(StructureType.Headquarters);
                StructureLevel level = (StructureLevel)headquarters.GetLevelAt(headquartersLevel);
                Reward reward = level.FriendCollectReward;
                var currencies = reward.GetCurrencies();
                string premiumCurrencyType = PlayerUtils.GetPremiumCurrency();
                var modifier = player.GetStatValue("friend_collection_modifier");
                foreach (Currency currency in currencies)
                {
                    if (currency.Subtype == premiumCurrencyType)
                    {
                        // Each premium-currency entry is scaled by the player's collection
                        // modifier and floored, so quantity 20 with modifier 1.5 adds 30. Other
                        // currencies are ignored, and a player with no home gets 0.
                        totalPremiumCurrencyGranted += (int)Math.Floor(currency.Quantity * modifier);
                    }
                }
            }

            return totalPremiumCurrencyGranted;
        }

        /// <summary>
        /// Returns a fixed platform label.
        /// </summary>
        public static string GetFriendPlatformString()
        {
            return "Facebook";
        }
    }
}
