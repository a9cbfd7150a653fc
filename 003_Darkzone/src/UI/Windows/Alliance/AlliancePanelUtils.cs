/*
 * Comparison helper for sorting alliance members, ordering them by rank Position descending and
 * then by power descending.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Alliance
{
    public class AlliancePanelUtils
    {
        
        /// <summary>
        /// Returns a negative value when a should come first; e.g. equal ranks with a.Power 500 and
        /// b.Power 300 give 300.CompareTo(500), negative, so a leads.
        /// </summary>
        public static int SortByRankAndPower(Player a, Player b)
        {
            int result = b.AllianceRank.Position.CompareTo(a.AllianceRank.Position);
            if (result == 0)
            {
                // A Power of 0 falls back to NetworkPower for that player.
                long aPower = (a.Power != 0 ? a.Power : a.NetworkPower);
                result = (b.Power != 0 ? b.Power : b.NetworkPower).CompareTo(aPower);
            }

            return result;
        }
    }
}
