/*
 * Extension methods that check, find and scale the entries of a cost list. The two checking
 * methods walk the list in order and stop at the first cost the player cannot meet, firing an
 * insufficient-cost event for that cost only.
 */
using System.Collections.Generic;

using MeltaTro.Data;

using UnityEngine;

public static class CostExtensions {

    /// <summary>
    /// Returns the first unmet cost, or null when every cost is met or the list is null or empty.
    /// </summary>
    public static Cost GetMissingCost(this List<Cost> costs, Player player) {
        if (costs == null || costs.Count == 0) {
            return null;
        }

        for (int i = 0; i < costs.Count; i++) {
            Cost cost = costs[i];
            if (!cost.CheckCostMet(player)) {
                PlayerEvents.FireInsufficientCostEvent(cost);
                return cost;
            }
        }

        return null;
    }

    /// <summary>
    /// Same walk as GetMissingCost but reports a bool; a null or empty list counts as met.
    /// </summary>
    public static bool CheckCostsMet(this List<Cost> costs, Player player) {
        if (costs == null || costs.Count == 0) {
            return true;
        }

        for (int i = 0; i < costs.Count; i++) {
            Cost cost = costs[i];
            if (!cost.CheckCostMet(player)) {
                PlayerEvents.FireInsufficientCostEvent(cost);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the first cost matching both subtypes, or null.
    /// </summary>
    public static Cost GetCostTargetSubtype(this List<Cost> costs, string costSubtype, string targetSubtype) {
        if (costs == null || costs.Count == 0) {
            return null;
        }

        for (int i = 0; i < costs.Count; i++) {
            Cost cost = costs[i];
            if (cost.Subtype.Equals(costSubtype) && cost.TargetSubtype.Equals(targetSubtype)) {
                return cost;
            }
        }

        return null;
    }

    /// <summary>
    /// Scales every quantity in place and rounds up, so the list's own Cost objects change; e.g. 10
    /// with modifier 1.25 gives 12.5, stored as 13.
    /// </summary>
    public static void Multiply(this List<Cost> costs, double modifier) {
        if (costs == null) {
            return;
        }

        for (int i = 0; i < costs.Count; i++) {
            Cost cost = costs[i];
            cost.Quantity = (long)System.Math.Ceiling(cost.Quantity * modifier);
        }
    }
}
