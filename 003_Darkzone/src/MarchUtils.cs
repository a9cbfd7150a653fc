using System.Collections.Generic;
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.WorldMap;

public class MarchUtils {

    const int PremiumGatherMultiplier = 1000;

    /// <summary>
    /// Check if a march has one of the supported intents.
    /// </summary>
    public static bool IsValidIntent(MarchIntent intent) {
        switch (intent) {
            case MarchIntent.AttackScout:
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Assist:
            case MarchIntent.Delivery:
            case MarchIntent.Gather:
            case MarchIntent.Contest:
            case MarchIntent.Transfer:
            case MarchIntent.Build:
            case MarchIntent.Secure:
            case MarchIntent.JoinRally:
            case MarchIntent.Rally:
            case MarchIntent.Hunt:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Check if a carrier is unlocked based on the player stat value. 
    /// </summary>
    public static bool IsCarrierUnlocked(Player player, long carrier_id) {
        int maxMarches = GetMarchMaximum(player);

        // Carrier ids act as slot numbers: a carrier is unlocked when its id is no greater than
        // march_maximum. With march_maximum 3, carriers 1 to 3 are unlocked and carrier 4 is not.
        return carrier_id <= maxMarches;
    }

    /// <summary>
    /// Check if a carrier is available.
    /// </summary>
    public static bool IsCarrierAvailable(Player player, Carrier carrier) {
        List<March> marches = player.GetMarches();
        for (int i = 0; i < marches.Count; i++) {
            March march = marches[i];
            if (march.HasCarrier()) {
                // A carrier is in use while any of the player's marches holds its id. When no
                // march holds it, the carrier counts as free.
                if  (march.CarrierId.GetUniqueId() == carrier.Id) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Check if a carrier is available.
    /// </summary>
    public static bool IsCarrierAvailable(Player player, long carrierId) {
        Carrier carrier = player.GetCarrier(carrierId);
        // An id the player does not own is reported as unavailable, never as free.
        if (carrier == null) {
            return false;
        }
        List<March> marches = player.GetMarches();
        for (int i = 0; i < marches.Count; i++) {
            March march = marches[i];
            if (march.HasCarrier()) {
                if  (march.CarrierId.GetUniqueId() == carrierId) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Number of Carriers Available that can be used based on the player stat value.
    /// </summary>
    public static int NumberOfCarriersAvailable(Player player) {
        int availableCarriers = 0;
        List<Carrier> carriers = player.GetMarchCarriers();
        for (var i = 0; i < carriers.Count; i++) {
            Carrier carrier = carriers[i];
            // A carrier must be both free and within the unlocked slot range to be counted.
            bool available = IsCarrierAvailable(player, carrier) && IsCarrierUnlocked(player, carrier.Id);
            if (available) {
                availableCarriers++;
            }
        }
        return availableCarriers;
    }

    /// <summary>
    /// Get the March associated with the Carrier.
    /// </summary>
    public static March GetMarchFromCarrier(Player player, long carrier_id) {
        List<March> marches = player.GetMarches();

        for (int i = 0; i < marches.Count; i++) {
            March march = marches[i];
            // Returns the first match. Null is returned when no march holds this carrier.
            if (march.CarrierId.HasUniqueId() && march.CarrierId.GetUniqueId() == carrier_id) {
                return march;
            }
        }

        return null;
    }

    /// <summary>
    /// Current active marches.
    /// </summary>
    public static int GetActiveMarches(Player player) {
        List<March> marches = player.GetMarches();
        int activeMarches = 0;
        for (int i = 0; i < marches.Count; i++) {
            March march = marches[i];
            // Only marches holding a carrier id count as active. GetAllMarches counts every march,
            // so the two totals can differ.
            if (march != null && march.CarrierId.HasUniqueId()) {
                activeMarches++;
            }
        }

        return activeMarches;
    }

    /// <summary>
    /// Current active marches + frozen
    /// </summary>
    public static int GetAllMarches(Player player) {
        List<March> marches = player.GetMarches();

        return marches.Count;
    }

    /// <summary>
    /// Maximum outposts based on player stat value.
    /// </summary>
    public static int GetOutpostMaximum(Player player) {
        return (int) player.GetStatValue("outpost_maximum");
    }

    /// <summary>
    /// Scout level based on player stat value.
    /// </summary>
    public static int GetScoutLevel(Player player) {
        return (int) player.GetStatValue("scout_level");
    }

    /// <summary>
    /// Radar level based on player stat value.
    /// </summary>
    public static int GetRadarLevel(Player player) {
        return (int) player.GetStatValue("radar_level");
    }

    /// <summary>
    /// Maximum marches based on player stat value.
    /// </summary>
    public static int GetMarchMaximum(Player player) {
        // The cast truncates any fractional stat toward zero, so 2.9 becomes 2.
        return (int) player.GetStatValue("march_maximum");
    }

    /// <summary>
    /// Max amount of carriers owned
    /// </summary>
    public static int GetMaxObtainableCarriers(Player player) {
      return player.GetMarchCarriers().Count;
    }

    public static long GetMarchUnitCapacity(Player player) {
        return (long) player.GetStatValue("march_unit_capacity");
    }

    public static long GetMarchPower(March march) {
        // The unit group is looked up by the owner's id, so a march with no owner contributes only
        // units and hero to the power.
        return GetMarchPower(march.units, march.GetOwner() != null ? march.GetUnitGroup(march.GetOwner().GetUniqueId()) : null, march.Hero);
    }

    public static long GetMarchPower(List<Unit> units, UnitGroup unitGroup, Hero hero) {
        long marchPower = 0;
        for (int i = 0; i < units.Count; i++) {
            marchPower += units[i].GetCurrentPower();
        }
        if (unitGroup != null) {
            marchPower += unitGroup.GetCurrentPower();
        }
        if (hero != null) {
            marchPower += ((HeroLevel)hero.GetCurrentLevel()).Power;
        }
        return marchPower;
    }

    /// <summary>
    /// Check if an intent is considered hostile against it's target.
    /// </summary>
    public static bool IsHostileIntent(MarchIntent intent) {
        // Assist, Delivery, Gather, Transfer and Hunt are not hostile, so they do not appear here.
        switch (intent) {
            case MarchIntent.AttackScout:
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Contest:
            case MarchIntent.Build:
            case MarchIntent.Secure:
            case MarchIntent.JoinRally:
                case MarchIntent.Rally:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Check if an intent requires troops to carry out.
    /// </summary>
    public static bool IntentRequiresTroops(MarchIntent intent) {
        // AttackScout, Delivery and Hunt need no troops.
        switch (intent) {
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Assist:
            case MarchIntent.Gather:
            case MarchIntent.Contest:
            case MarchIntent.Transfer:
            case MarchIntent.Build:
            case MarchIntent.Secure:
            case MarchIntent.JoinRally:
                case MarchIntent.Rally:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Check if an intent involves conflict with another player March.
    /// </summary>
    public static bool IsPvPIntent(MarchIntent intent) {
        switch (intent) {
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
                case MarchIntent.AttackPlayerCapture:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Check if an intent involves violence.
    /// </summary>
    public static bool IsCombatIntent(MarchIntent intent) {
        switch(intent) {
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
                case MarchIntent.Rally:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sort units so the highest tier with the highest load is first.
    /// </summary>
    public static int UnitLoadSortComparison(Unit a, Unit b) {
        if (a.Tier == b.Tier) {
            // Orders by descending tier, then descending load within a tier, for use as a
            // List.Sort comparison.
            return b.GetLoad().CompareTo(a.GetLoad());
        }
        return b.Tier.CompareTo(a.Tier);
    }

    /// <summary>
    /// Sort units so the highest tier with the highest power is first.
    /// </summary>
    public static int UnitPowerSortComparison(Unit a, Unit b) {
        if (a.Tier == b.Tier) {
            // Orders by descending tier, then descending power within a tier.
            return b.Power.CompareTo(a.Power);
        }
        return b.Tier.CompareTo(a.Tier);
    }

    public static int GetPremiumGatherMultiplier() {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        // Falls back to 1000 when there is no current server config or the key is absent.
        return serverConfig?.GetInteger("premium_gather_multiplier", PremiumGatherMultiplier) ?? PremiumGatherMultiplier;
    }
}
