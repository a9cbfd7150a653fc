/*
 * Checks on the client, before sending, whether a planned march can go ahead, returning the first
 * MarchValidationResult that fails or Success. Validate is the entry point: it guards the player
 * and city, runs CheckMarchItent for composition, carrier presence, destination and
 * intent-specific rules, then checks march slots, carrier, item, city units, hero, assist limit
 * and delivery funds. Intent-specific checks resolve the target tile through the GetDestination
 * helpers, which read the current session's realm cache and return null when the tile's grid data
 * is not loaded. Load, capacity and tax figures are derived from player stat values such as
 * march_unit_capacity and march_load_modifier.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data.WorldMap;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;

/// <summary>
/// Provide convenience methods for check if considering available conditions if a certain march is possible.
/// @see MarchValidationResult.cs
/// </summary>
public static class MarchValidationUtils {
    /// <summary>
    /// Primary entry point for validating a march before sending.
    /// 
    /// It's important to note that a great many of these checks are ALSO completed server side, so we would receive an error, and be able to report it to the user.
    /// We validate in this order of precendence:
    ///    1. Validate the march has a valid composition as defined in ValidateComposition, a valid destination, and the specific conditions (if any) for each unique march type. @see CheckMarchItent.
    ///    2. Base conditions common to all marches, such as if we have space available in our active marches and if we have a carrier available.
    ///    3. Validate the item, whether the city holds the troops and whether the march capacity can support them, the hero, and the assist and delivery limits.
    /// </summary>
    public static MarchValidationResult Validate(Player player, City city, March march, string itemSubtype) {

        // Nothing further can be checked without both the player and the city, so either being
        // null ends validation at once.
        if (player == null || city == null) {
            return MarchValidationResult.UnableToMarch;
        }

        MarchIntent marchIntent = march.Intent;

        // Only the intents accepted by MarchUtils.IsValidIntent go on; any other value, such as
        // None, is rejected before the march itself is examined.
        if (!MarchUtils.IsValidIntent(marchIntent)) {
            return MarchValidationResult.InvalidMarchIntent;
        }

        // Passing true makes the composition check run; a non-Success result from the carrier,
        // destination or intent-specific checks is returned unchanged.
        MarchValidationResult marchIntentResult = CheckMarchItent(march, true);
        if (marchIntentResult != MarchValidationResult.Success) {
            return marchIntentResult;
        }

        // Active marches are those with a carrier id set. For example, with march_maximum at 3 and
        // three carrier-bearing marches out, a fourth march is refused.
        if (MarchUtils.GetActiveMarches(player) >= MarchUtils.GetMarchMaximum(player)) {
            return MarchValidationResult.NoMarchesAvailable;
        }

        // Instant marches skip both carrier checks. A carrier counts as unlocked when its id is no
        // greater than march_maximum, so carrier 4 fails when the maximum is 3; it counts as in
        // use when any of the player's marches already holds the same carrier id.
        if (!march.IsInstant()) {
            if (!MarchUtils.IsCarrierUnlocked(player, march.CarrierId.GetUniqueId())) {
                return MarchValidationResult.CarrierNotUnlocked;
            }
            if (!MarchUtils.IsCarrierAvailable(player, march.CarrierId.GetUniqueId())) {
                return MarchValidationResult.CarrierInUse;
            }
        }

        // The item is checked only when a subtype is given; the same subtype also widens unit
        // capacity in HasUnits.
        if (!string.IsNullOrEmpty(itemSubtype)) {
            if (!player.Inventory.HasItem(itemSubtype)) {
                return MarchValidationResult.ItemNotAvailable;
            }
        }

        // Make sure the city has sufficient units.
        if (march.units != null) {
            // Fails if any unit has no speed, the city holds fewer of a subtype than requested, or
            // the total quantity exceeds the possibly item-boosted unit capacity.
            if (!HasUnits(player, city, march.units, itemSubtype)) {
                return MarchValidationResult.UnitsNotAvailable;
            }
        }

        // Make sure hero is in the city.
        Hero hero = march.Hero;
        if (hero != null) {
            // A hero without a unique id fails before the city is consulted.
            if (!hero.UniqueIdObject.HasUniqueId() || !HasHeroInCity(player, city, hero.UniqueIdObject.GetUniqueId())) {
                return MarchValidationResult.HeroNotAvailable;
            }
        }

        // Check specific marches, rules better for UI.
        if (marchIntent == MarchIntent.Assist && !CanAssist(player)) {
            // Reached when stationed units plus assist marches under way already meet the player's
            // stationed units limit; see CanAssist.
            return MarchValidationResult.UnableToAssist;
        }

        // Delivery must fit the currency capacity and the player must be able to pay each amount
        // plus its tax; see CanAffordDelivery.
        if (marchIntent == MarchIntent.Delivery && !CanAffordDelivery(player, march.currencies)) {
            return MarchValidationResult.InsufficientTaxFunds;
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Check the validity of the March in relation the intent/behavior that it is attempting to complete. Validate composition is here as there are a great deal of features that require this edge case bypass specifically the Fake Realm.
    /// </summary>
    public static MarchValidationResult CheckMarchItent(March march, bool validateComposition) {

        // Callers that pass false skip the composition rules but keep every other check below.
        if (validateComposition) {
            if (!ValidateComposition(march)) {
                return MarchValidationResult.InvalidMarchComposition;
            }
        }

        // A carrier is required unless the march is returning or instant.
        if (!march.HasCarrier() && march.Stage != MarchStage.Returning && march.IsInstant() == false) {
            return MarchValidationResult.CarrierRequired;
        }

        Player player = march.GetOwner();
        
        // The destination counts as cached when the realm cache holds grid data for its tile.
        // JoinRally may target an uncached tile; every other intent fails with
        // DestinationNotCached.
        bool isValidDestination = IsRealmCached(player, march.DestinationX, march.DestinationY);
        // Client does not always know about player's current location.
        if (march.Intent != MarchIntent.JoinRally && !isValidDestination) {
          return MarchValidationResult.DestinationNotCached;
        }

        // A missing world map is handled the same way as a blocked destination tile.
        WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
        if (worldMap == null || worldMap.IsBlocked(march.DestinationX, march.DestinationY)) {
            // However if the tile is blocked, AttackMarch intent is a special case where we can attack the Mother ship and Missile Silo without sending to an exact spot, but just be within the correct area.
            if (march.Intent == MarchIntent.AttackMarch
                || march.Intent == MarchIntent.Secure || march.Intent == MarchIntent.None) {
                // On a blocked tile these intents are accepted only when a missile silo or
                // mothership location is found adjacent to the destination in the player's realm
                // cache.
                RealmController realmController = RealmController.Get();
                RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
                Location checkForMissileSilo = realmCache.GetAdjacentLocation(Location.MissileSiloSubtype, march.DestinationX, march.DestinationY, 3, 3);
                Location checkForMotherShip = realmCache.GetAdjacentLocation(Location.MotherShipSubtype, march.DestinationX, march.DestinationY, 5, 5);
                // Neither structure nearby means the blocked tile is a plain invalid destination.
                if (checkForMissileSilo == null && checkForMotherShip == null) {
                    return MarchValidationResult.InvalidDestination;
                }
            }
            else {
                return MarchValidationResult.InvalidDestination;
            }
        }

        // GetDestination returns a city when one sits on the tile, otherwise the location there,
        // or null.
        IRealmLocation destination = GetDestination(player.realmUID.GetUniqueId(), march.DestinationX, march.DestinationY);
        // The destination type is matched to the intent only when the tile was cached, so an
        // uncached JoinRally target skips this check.
        if (isValidDestination) {
            bool validDestination = ValidateDestination(destination, march);
            if (!validDestination) {
                return MarchValidationResult.InvalidDestination;
            }
        }

        // Intent-specific rules run last, after composition, carrier and destination have passed.
        MarchValidationResult intentResult = ValidateSpecificIntent(march);
        if (intentResult != MarchValidationResult.Success) {
            return intentResult;
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Wrapper for all additional condition checks for each unique behavior. @see CheckMarchItent
    /// </summary>
    static MarchValidationResult ValidateSpecificIntent(March march) {
        // Each intent accepted by MarchUtils.IsValidIntent has a case here; Raid, Destroy, Capture
        // and Rally share the player attack rules.
        switch (march.Intent) {
            case MarchIntent.AttackScout:
                return ValidateScoutIntent(march);
            case MarchIntent.AttackMarch:
                return ValidateAttackMarchIntent(march);
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
                    case MarchIntent.Rally:
                return ValidateAttackPlayerIntent(march);
            case MarchIntent.JoinRally:
                return ValidateJoinRallyIntent(march);
            case MarchIntent.AttackNpc:
                return ValidateAttackNpcIntent(march);
            case MarchIntent.Delivery:
                return ValidateDeliveryIntent(march);
            case MarchIntent.Contest:
                return ValidateContestIntent(march);
            case MarchIntent.Transfer:
                return ValidateTransferIntent(march);
            case MarchIntent.Build:
                return ValidateBuildIntent(march);
            case MarchIntent.Gather:
                return ValidateGatherIntent(march);
            case MarchIntent.Assist:
                return ValidateAssistIntent(march);
            case MarchIntent.Secure:
                return ValidateSecureIntent(march);
            case MarchIntent.Hunt:
                return ValidateHuntIntent(march);
        }
        // Any intent without a case passes with no extra rule.
        return MarchValidationResult.Success;
    }

    /// <summary>
    /// This method adds up the load of the troops and hero that are passed in as parameters, then checks that no currency in the march exceeds it.
    /// For client side validation.
    /// </summary>
    public static bool ValidateLoad(Player player, List<Currency> marchCurrencies, List<Unit> units, Hero hero) {

        // Load includes unit load times quantity, the hero level load and the march_load_modifier
        // bonus.
        long totalUnitLoad = CalculateMarchLoad(player, units, hero);

        // Each currency is compared alone against the whole load, not their sum. With a load of
        // 1000, carrying 800 of one currency and 800 of another passes, while 1200 of a single
        // currency fails.
        for (int i = 0; i < marchCurrencies.Count; i++) {
            Currency currency = marchCurrencies[i];
            if (currency.Quantity > totalUnitLoad) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sums each unit's load multiplied by its quantity, adds the current hero level's load, then
    /// adds the floored march_load_modifier share. Example: units of load 10 times 100 give 1000, a
    /// hero adds 50 for 1050, and a modifier of 0.1 adds floor(105) = 105, returning 1155.
    /// </summary>
    public static long CalculateMarchLoad(Player player, List<Unit> units, Hero hero) {
        long load = 0;
        for (int i = 0; i < units.Count; i++) {
            Unit unit = units[i];
            load += (unit.GetLoad() * unit.Quantity);
        }

        if (hero != null) {
            HeroLevel heroLevel = (HeroLevel)hero.GetCurrentLevel();
            load += heroLevel.GetLoad();
        }

        // The modifier is a fraction added on top of the base load; a modifier of 0 leaves the
        // load unchanged.
        double carrierMod = player.GetStatValue("march_load_modifier");
        load += (long) Math.Floor(load * carrierMod);

        return load;
    }

    /// <summary>
    /// Same sum as CalculateMarchLoad without the march_load_modifier bonus, so for a modifier of
    /// 0.1 it returns 1050 where the other returns 1155.
    /// </summary>
    public static long CalculateMarchLoadNoModifier(Player player, List<Unit> units, Hero hero) {
        long load = 0;
        for (int i = 0; i < units.Count; i++) {
            Unit unit = units[i];
            load += (unit.GetLoad() * unit.Quantity);
        }

        if (hero != null) {
            HeroLevel heroLevel = (HeroLevel)hero.GetCurrentLevel();
            load += heroLevel.GetLoad();
        }

        return load;
    }

    /// <summary>
    /// Check if a hero is available in the city.
    /// </summary>
    public static bool HasHeroInCity(Player player, City city, long heroId) {
        // Looks only at the city's primary hero structure; with no structure, no heroes, or a null
        // first hero the result is false.
        Structure primaryHeroStructure = city.GetPrimaryHeroStructure();
        if (primaryHeroStructure == null) {
            return false;
        }
        List<Hero> heroes = primaryHeroStructure.GetHeroes();

        if (heroes == null || heroes.Count == 0) {
            return false;
        }

        // Only the first hero in the structure takes part in the check.
        Hero hero = heroes[0];

        if (hero == null) {
            return false;
        }

        HeroLevel heroLevel = (HeroLevel)hero.GetCurrentLevel();

        // A hero whose current level has no positive speed cannot march, and the case is logged as
        // an error.
        if (heroLevel.GetSpeed() <= 0) {
            LogUtils.LogError("Hero with with speed less or equal to 0 cannot march.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Check if a list of units are available in the city.
    /// </summary>
    public static bool HasUnits(Player player, City city, List<Unit> units, string itemSubtype) {
        // Capacity starts at 1.0 and is raised only for the two capacity item subtypes; any other
        // subtype, or null, leaves it at 1.0.
        double modifier = 1;
        if (itemSubtype != null) {
            // The two subtypes raise the modifier to 1.5 and 1.25 respectively.
            if (itemSubtype.Equals("march_50_percent_capacity")) {
                modifier += 0.50;
            }
            else if (itemSubtype.Equals("march_25_percent_capacity")) {
                modifier += 0.25;
            }
        }
        // Delegates to the overload that applies the modifier to march_unit_capacity.
        return HasUnits(player, city, units, modifier);
    }

    /// <summary>
    /// Check if a list of units are available in the city and that the march is a valid configuration.
    /// The total quantity of units must fit within the march unit capacity, scaled by the capacity modifier.
    /// </summary>
    public static bool HasUnits(Player player, City city, List<Unit> units, double capacityModifier) {

        // Capacity is the stat scaled by the modifier and floored. For example, a stat of 1000
        // with modifier 1.5 allows 1500 units in total, and a stat of 333 with 1.25 allows
        // floor(416.25) = 416.
        long stat = (long) player.GetStatValue("march_unit_capacity");
        long modified = (long) Math.Floor(stat * capacityModifier);

        long totalRequiredMarchCapacity = 0;

        for (int i = 0; i < units.Count; i++) {
            Unit unit = units[i];
            // Any unit without positive speed fails the whole list and is logged.
            if (unit.GetSpeed() <= 0) {
                LogUtils.LogError("Unit with speed less or equal to 0 cannot march.");
                return false;
            }

            // The city must hold at least the requested quantity of this unit's subtype.
            long cityUnitStackQuantity = city.GetUnitCountByUnit(unit.Subtype);

            if (cityUnitStackQuantity < unit.Quantity) {
                return false;
            }

            // The running total of quantities is checked after each unit, so the check stops at
            // the first unit that pushes the total past capacity.
            totalRequiredMarchCapacity += unit.Quantity;

            if (totalRequiredMarchCapacity > modified) {
                return false;
            }

        }

        return true;
    }

    public static bool CanAffordDelivery(Player player, List<Currency> marchCurrencies) {

        // Tax is a fraction of each amount charged on top of it, and march_currency_capacity
        // limits the summed quantity across all currencies.
        double taxMod = player.GetStatValue("march_currency_tax_modifier");
        long currencyTotalCapacity = (long) player.GetStatValue("march_currency_capacity");

        long totalTransportCurrency = 0;
        for (int i = 0; i < marchCurrencies.Count; i++) {
            Currency currency = marchCurrencies[i];

            // The running total fails as soon as it exceeds capacity. With a capacity of 500,
            // carrying 300 and then 300 fails on the second currency.
            totalTransportCurrency += currency.Quantity;
            if (totalTransportCurrency > currencyTotalCapacity) {
                return false;
            }

            // Tax is rounded up per currency. For a quantity of 100 and a modifier of 0.05, tax is
            // ceil(5.0) = 5, so the player must be able to subtract 105 of that subtype.
            long tax = (long) Math.Ceiling(currency.Quantity * taxMod);

            if (!player.CurrencySet.CanSubtract(currency.Subtype, (currency.Quantity + tax))) {
                return false;
            }
        }

        return true;
    }

    /// ***********************************************************************************************************
    /// Special Intent Validation
    /// ***********************************************************************************************************

    static MarchValidationResult ValidateHuntIntent(March march) {
        // Hunting needs a living monster within the player's level limit and chain allowance, and
        // a hero with enough energy.
        Location destination = GetDestinationLocation(march);

        // A monster at zero or negative health cannot be hunted.
        if (destination.MonsterHealth <= 0) {
            return MarchValidationResult.TargetNotHuntable;
        }

        Player player = march.GetOwner();
        // The monster level must not exceed the hunt_maximum_level stat.
        if (destination.Level > player.GetStatValue("hunt_maximum_level")) {
            return MarchValidationResult.MonsterLevelTooHigh;
        }

        // The requested chain attack count must not exceed the hero_hunting_chain stat.
        if (player.GetStatValue("hero_hunting_chain") < march.ChainAttack) {
            return MarchValidationResult.InsufficientChainAttacks;
        }

        // Energy cost scales with the chain count and hunt_energy_modifier and is rounded up.
        // Example: cost 10, chain 3 and modifier 0.8 give ceil(24.0) = 24.
        int monsterEnergyCost = (int)Math.Ceiling(destination.MonsterEnergyCost * march.ChainAttack * 
          player.CalculateStat("hunt_energy_modifier").CalculateValue());

        Hero hero = march.Hero;

        // The hero's current energy must cover the whole chained cost.
        if (hero.Energy < monsterEnergyCost) {
            return MarchValidationResult.InsufficientHeroEnergy;
        }

        return MarchValidationResult.Success;
    }
    
    /// <summary>
    /// Assisting needs an alliance and a friendly city owned by another player at the destination.
    /// </summary>
    static MarchValidationResult ValidateAssistIntent(March march) {
        Player player = march.GetOwner();
        if (!player.HasAlliance()) {
            return MarchValidationResult.TargetNotAlly;
        }

        RealmCity destination = GetDestinationCity(march);
        // Assisting one's own city is refused before the friendliness check.
        if (destination.player.UniqueId == player.UniqueId) {
            return MarchValidationResult.TargetIsSelf;
        }

        if (!destination.player.IsFriendlyWith(player)) {
            return MarchValidationResult.TargetNotAlly;
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Gathering needs a resource tile at the destination.
    /// </summary>
    static MarchValidationResult ValidateGatherIntent(March march) {
        Location destination = GetDestinationLocation(march);
        if (!destination.IsResourceTile()) {
            return MarchValidationResult.TargetNoCurrencies;
        }

        return MarchValidationResult.Success;
    }

    static MarchValidationResult ValidateAttackMarchIntent(March march) {
        // Without a loaded game scene the target march cannot be looked up, and this is reported
        // as an uncached destination.
        MeltaTro.Scene.GameScene scene = MeltaTro.Scene.GameScene.Get();
        if (scene == null) {
            return MarchValidationResult.DestinationNotCached;
        }

        // Looks for a march that is interacting at the destination coordinates.
        WorldMapMarch worldMapMarch = scene.worldMapController.marchController.GetMarchByDestination(march.DestinationX, march.DestinationY, MarchStage.Interacting);
        // Succeeds only when such a march exists and belongs to a player not friendly with the
        // current player; otherwise the target is not a march.
        if (worldMapMarch != null && !worldMapMarch.player.IsFriendlyWith(Player.GetCurrentPlayer())) {
            return MarchValidationResult.Success;
        }
        return MarchValidationResult.TargetNotMarch;
    }

    /// <summary>
    /// Check if a player march is valid.
    /// </summary>
    public static MarchValidationResult ValidateAttackPlayerIntent(March march) {
        // Shared by Raid, Destroy, Capture and Rally: the target city must be unshielded, owned by
        // someone else and not friendly.
        Player player = march.GetOwner();
        RealmCity destination = GetDestinationCity(march);
        // A shield blocks the attack before ownership is considered.
        if (destination.city.HasShield()) {
            return MarchValidationResult.TargetShielded;
        }

        if (destination.player.UniqueId == player.UniqueId) {
            return MarchValidationResult.TargetIsSelf;
        }

        if (player.IsFriendlyWith(destination.player)) {
            return MarchValidationResult.TargetIsAlly;
        }

        // Capture also needs a Containment structure in the attacker's home city.
        if (march.Intent == MarchIntent.AttackPlayerCapture) {
            // Required for capture attack.
            if (!player.GetHome().HasStructure(StructureType.Containment)) {
                return MarchValidationResult.PrisonRequired;
            }
        }

        return MarchValidationResult.Success;
    }

    public static MarchValidationResult ValidateAttackNpcIntent(March march) {
        Location destination = GetDestinationLocation(march);
        if (destination.units == null || destination.units.Count == 0) {
            return MarchValidationResult.TargetNoUnits;
        }
        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Check if we can build on this location.
    /// </summary>
    public static MarchValidationResult ValidateBuildIntent(March march) {
        // Building is refused on a city or on a location that is not a harvest tile; a null
        // destination falls through to the outpost limit.
        Player player = march.GetOwner();
        IRealmLocation destination = GetDestination(march.GetOwner().realmUID.GetUniqueId(), march.DestinationX, march.DestinationY);

        if (destination is City) {
            return MarchValidationResult.InvalidDestination;
        }
        else if(destination is Location) {
            Location location = (Location) destination;

            if (!location.IsHarvestTile()) {
                return MarchValidationResult.InvalidDestination;
            }
        }

        // The player's outpost count must stay below the outpost_maximum stat, so 3 outposts with
        // a maximum of 3 fail.
        if (player.GetNumOutposts() >= MarchUtils.GetOutpostMaximum(player)) {
            return MarchValidationResult.OutpostCapacityReached;
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Joining a rally needs an alliance; the destination city is checked for friendliness only
    /// when one is found on the tile.
    /// </summary>
    public static MarchValidationResult ValidateJoinRallyIntent(March march) {
        Player player = march.GetOwner();
        if (!player.HasAlliance()) {
            return MarchValidationResult.TargetNotAlly;
        }

        RealmCity destination = GetDestinationCity(march);
        if (destination != null && !destination.player.IsFriendlyWith(player)) {
            return MarchValidationResult.TargetNotAlly;
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Transfers to a city require the player to own that city; non-city destinations pass.
    /// </summary>
    public static MarchValidationResult ValidateTransferIntent(March march) {
        Player player = march.GetOwner();

        IRealmLocation destination = GetDestination(march.GetOwner().realmUID.GetUniqueId(), march.DestinationX, march.DestinationY);
        if (destination is City) {
            City city = (City) destination;
            if (!player.HasCity(city)) {
                return MarchValidationResult.TargetNotAlly;
            }
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Delivery needs an alliance and a friendly city owned by another player at the destination.
    /// </summary>
    public static MarchValidationResult ValidateDeliveryIntent(March march) {
        Player player = march.GetOwner();
        if (!player.HasAlliance()) {
            return MarchValidationResult.TargetNotAlly;
        }
        RealmCity destination = GetDestinationCity(march);
        if (destination.player.UniqueId == player.UniqueId) {
            return MarchValidationResult.TargetIsSelf;
        }

        if (!destination.player.IsFriendlyWith(player)) {
            return MarchValidationResult.TargetNotAlly;
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Contest adds no rule beyond composition and destination.
    /// </summary>
    public static MarchValidationResult ValidateContestIntent(March march) {

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Secure likewise adds no rule of its own.
    /// </summary>
    public static MarchValidationResult ValidateSecureIntent(March march) {

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// Scouting is unrestricted on non-city tiles; a city target must be unshielded, without
    /// anti-scout, owned by someone else and not friendly.
    /// </summary>
    static MarchValidationResult ValidateScoutIntent(March march) {
        Player player = march.GetOwner();
        RealmCity destination = GetDestinationCity(march);

        // Could potentially be located on a non-city tile.
        if (destination != null) {
            if (destination.city.HasShield()) {
                return MarchValidationResult.TargetShielded;
            }

            if (destination.city.HasAntiScout()) {
                return MarchValidationResult.TargetAntiScout;
            }

            if (destination.player.UniqueId == player.UniqueId) {
                return MarchValidationResult.TargetIsSelf;
            }

            if (destination.player.IsFriendlyWith(player)) {
                return MarchValidationResult.TargetIsAlly;
            }
        }

        return MarchValidationResult.Success;
    }

    /// <summary>
    /// This is a helper method for ensuring that the player is sending the correct type of unit group to the correct location type based on intent. Since validation occurs both client and server side, there has been a number of edge cases to have to consider to keep players from sending faulty marches to the server.
    /// </summary>
    static bool ValidateDestination(IRealmLocation destination, March march) {
        // Intents without a case, such as None, leave the result false.
        bool isValid = false;
        switch (march.Intent) {
            case MarchIntent.AttackNpc:
            case MarchIntent.Gather:
            case MarchIntent.Hunt:
                // NPC attacks, gathering and hunting need a plain location, not a city.
                isValid = destination is Location;
            break;
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.Assist:
            case MarchIntent.Delivery:
            case MarchIntent.Transfer:
            case MarchIntent.JoinRally:
                case MarchIntent.Rally:
                // These intents need a city at the destination.
                isValid = destination is City;
            break;
            case MarchIntent.Contest:
                // Valid on Resource/Natural Tiles.
                isValid = destination == null || destination is Location;
            break;
            case MarchIntent.AttackScout:
            case MarchIntent.AttackMarch:
            case MarchIntent.Build:
            case MarchIntent.Secure:
                // These intents accept any destination type here; their other rules are checked
                // elsewhere.
                isValid = true;
            break;
        }
        return isValid;
    }

    public static bool ValidateComposition(March march) {
        // Intents without a case leave the result false, so an unlisted intent never has a valid
        // composition.
        bool isValid = false;

        // These conditional checks look at which units, hero, currencies and unit groups are being sent and compare that to what the desired MarchIntent allows.
        switch (march.Intent) {
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Gather:
            case MarchIntent.Contest:
            case MarchIntent.Transfer:
            case MarchIntent.Build:
            case MarchIntent.Secure:
                // Units and/or hero, no currency or unit groups.
                isValid = (march.HasUnits() || march.HasHero()) && !march.HasCurrency() && !march.HasUnitGroups();
            break;
            case MarchIntent.Assist:
            case MarchIntent.JoinRally:
                // Units only.
                isValid = march.HasUnits() && !march.HasHero() && !march.HasCurrency() && !march.HasUnitGroups();
            break;
            case MarchIntent.Delivery:
                // Currency only.
                isValid = !march.HasUnits() && !march.HasHero() && march.HasCurrency() && !march.HasUnitGroups();
            break;
            case MarchIntent.AttackScout:
                // Nothing carried.
                isValid = !march.HasUnits() && !march.HasHero() && !march.HasCurrency() && !march.HasUnitGroups();
            break;
            case MarchIntent.Rally:
            // Unit groups only.
                isValid = !march.HasUnits() && !march.HasHero() && !march.HasCurrency() && march.HasUnitGroups();
            break;
            case MarchIntent.Hunt:
                // Hero only.
                isValid = !march.HasUnits() && march.HasHero() && !march.HasCurrency() && !march.HasUnitGroups();
            break;
        }

        return isValid;
    }

    /// <summary>
    /// True only when a session and player exist and the player's realm cache holds grid data for
    /// the tile; no other data is inspected.
    /// </summary>
    public static bool IsRealmCached(Player player, int x, int y) {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null || player == null) {
            return  false;
        }
        RealmController realmController = session.GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
        RealmGridData realmData = realmCache.GetGridDataFromTile(x, y);
        return realmData != null;
    }

    /// <summary>
    /// Resolves the tile in the current player's realm rather than in the march owner's.
    /// </summary>
    public static Location GetDestinationLocation(March march) {
        return GetDestinationLocation(march.DestinationX, march.DestinationY);
    }

    /// <summary>
    /// Null when there is no current player.
    /// </summary>
    public static Location GetDestinationLocation(int x, int y) {
        Player player = Player.GetCurrentPlayer();
        if (player == null) {
            return null;
        }
        return GetDestinationLocation(player.realmUID.GetUniqueId(), x, y);
    }

    /// <summary>
    /// Null when there is no session or the tile's grid data is not cached.
    /// </summary>
    public static Location GetDestinationLocation(long realmUid, int x, int y) {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null) {
            return null;
        }
        RealmController realmController = session.GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        RealmGridData realmData = realmCache.GetGridDataFromTile(x, y);
        if (realmData == null) {
            return null;
        }

        return realmData.GetLocationAt(x, y);
    }

    /// <summary>
    /// Same resolution as the location lookup, returning the territory at the tile.
    /// </summary>
    public static TerritoryTile GetDestinationTerritory(March march) {
        return GetDestinationTerritory(march.DestinationX, march.DestinationY);
    }

    public static TerritoryTile GetDestinationTerritory(int x, int y) {
        Player player = Player.GetCurrentPlayer();
        if (player == null) {
            return null;
        }
        return GetDestinationTerritory(player.realmUID.GetUniqueId(), x, y);
    }

    /// <summary>
    /// Null when there is no session or the tile's grid data is not cached.
    /// </summary>
    public static TerritoryTile GetDestinationTerritory(long realmUid, int x, int y) {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null) {
            return null;
        }
        RealmController realmController = session.GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        RealmGridData realmData = realmCache.GetGridDataFromTile(x, y);
        if (realmData == null) {
            return null;
        }
        TerritoryTile territoryTile = realmData.GetTerritoryAt(x, y);
        return territoryTile;
    }

    /// <summary>
    /// Resolves in the current player's realm; null when no city is known on the tile or the tile
    /// is not cached.
    /// </summary>
    public static RealmCity GetDestinationCity(March march) {
        return GetDestinationCity(march.DestinationX, march.DestinationY);
    }

    public static RealmCity GetDestinationCity(int x, int y) {
        Player player = Player.GetCurrentPlayer();
        if (player == null) {
            return null;
        }
        return GetDestinationCity(player.realmUID.GetUniqueId(), x, y);
    }

    /// <summary>
    /// Null when there is no session or the tile's grid data is not cached.
    /// </summary>
    public static RealmCity GetDestinationCity(long realmUid, int x, int y) {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null) {
            return null;
        }
        RealmController realmController = session.GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        RealmGridData realmData = realmCache.GetGridDataFromTile(x, y);
        if (realmData == null) {
            return null;
        }
        RealmCity realmCity = realmData.GetRealmCityAt(x, y);
        return realmCity;
    }

    /// <summary>
    /// Unlike the other helpers, this takes the realm id directly, so callers pass the march
    /// owner's realm.
    /// </summary>
    public static IRealmLocation GetDestination(long realmUid, int x, int y) {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null) {
            return null;
        }

        RealmController realmController = session.GetRealmController();
        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        RealmGridData realmData = realmCache.GetGridDataFromTile(x, y);
        if (realmData == null) {
            return null;
        }

        // A city on the tile takes priority over the location there; a RealmCity with no city
        // object falls back to the location.
        RealmCity city = realmData.GetRealmCityAt(x, y);
        if (city != null && city.city != null) {
            return city.city;
        }

        return realmData.GetLocationAt(x, y);
    }

    /// <summary>
    /// Calculate the assist limit based on modifiers and see if the player has space to stationed an additional limit.
    /// </summary>
    public static bool CanAssist(Player player) {
        // Counts stationed unit entries plus assist marches still marching toward a tile that
        // resolves to a city.
        List<March> marches = player.GetMarches();
        int numAssisting = 0;

        List<StationedUnits> stationedUnits = player.stationedUnits;
        if (stationedUnits != null) {
          numAssisting += stationedUnits.Count;
        }

        for (int i = 0; i < marches.Count; i ++) {
            March march = marches[i];
            // Only marches in the Marching stage count; other stages are left out of this tally.
            if (march.Intent == MarchIntent.Assist && march.Stage == MarchStage.Marching) {
                IRealmLocation destination = GetDestination(player.realmUID.GetUniqueId(), march.DestinationX, march.DestinationY);
                City targetCity = destination as City;
                if (targetCity != null) {
                    numAssisting++;
                }
            }
        }

        int limit = (int) player.GetStatValue("march_stationed_units_limit");
        
        // Reaching the limit refuses another assist. With a limit of 3, two stationed entries and
        // one assist under way give 3 and the check fails.
        if (numAssisting >= limit) {
            return false;
        }

        return true;
    }
}
