/*
 * Checks whether units can be produced or a carrier upgraded, returning a UnitValidationResult for
 * the first failed check. A shared requirement loop serves both. Troop-count helpers then sum a
 * unit subtype across the current player's home city, shelter, other cities, marches and stationed
 * groups.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using DRequirement = MeltaTro.Data.Requirement;

public class UnitUtils
{
	public static readonly int EndProductionPADelay = 60;

    /// <summary>
    /// Checks run in order: queue and quantity, capacity, then a structure-specific check, then
    /// costs. Hospitals only need the unit present in the structure. Other structures need queue
    /// space, a producing structure and the unit's requirements. Costs are premium when instant and
    /// regular otherwise, with the hospital flag passed to both.
    /// </summary>
    public static UnitValidationResult ValidateProduction(Structure structure, Unit unit, long quantity, bool instant, bool playSounds)
    {
        if (structure.ProductionQueue == null || quantity <= 0)
            return UnitValidationResult.UnableToProduce;

        //validate production capacity
        City city = structure.City;
        ProductionQueue productionQueue = city.GetProductionQueue(structure.ProductionQueue);
        long productionCount = productionQueue.CalculateUnitCount();
        // Capacity covers queued units plus the new batch: 90 queued with capacity 100 allows 10
        // more, but 15 gives 105 and fails.
        if (productionCount + quantity > city.CalculateProductionCapacity(productionQueue))
        {
            return UnitValidationResult.ProductionCapacityReached;
        }

        Player player = Player.GetCurrentPlayer();

        if (structure.IsHospital())
        {
            // A hospital can only handle a unit subtype it already holds.
            Unit candidate = structure.Units.Get(unit.Subtype);
            if (candidate == null)
            {
                return UnitValidationResult.UnableToProduce;
            }
        }
        else
        {
            if (productionQueue.IsFull())
                return UnitValidationResult.ProductionQueueIsFull;

            //validate structure can build correct production queue unit type
            Structure highestStructure = StructureUtils.GetHighestLevelStructure(city, EnumUtils.GetStructureType(structure.Subtype));
            if (highestStructure == null)
                highestStructure = structure;
            if (!highestStructure.CanProduce(unit.Subtype))
                return UnitValidationResult.UnableToProduce;

            //validate unit requirements
            List<DRequirement> reqs = unit.requirements;
            if (!ValidateRequirements(player, city, reqs))
                return UnitValidationResult.RequirementsNotMet;
        }

        if (instant)
        {
            //validate premium cost
            long premiumCost = unit.GetPremiumCosts(structure.IsHospital());
            if (!UpgradeUtils.ValidatePremiumCosts(player, premiumCost, playSounds))
                return UnitValidationResult.NotEnoughPremiumCurrency;
        }
        else
        {
            //validate unit cost
            List<Cost> cost = unit.GetProductionCosts(structure.IsHospital());
            if (!UpgradeUtils.ValidateCosts(player, cost, playSounds, 1))
                return UnitValidationResult.NotEnoughCurrency;
        }

        //player can upgrade unit!
        return UnitValidationResult.Success;
    }

    /// <summary>
    /// Checks the carrier's next level, first its requirements and then its premium or regular
    /// costs.
    /// </summary>
    public static UnitValidationResult ValidateCarrierUpgrade(Carrier targetCarrier, bool instantUpgrade, bool playSounds)
    {
        Player player = Player.GetCurrentPlayer();        
        City city = player.GetHome();
        CarrierLevel nextLevel = (CarrierLevel) targetCarrier.GetNextLevel();

        //validate unit requirements
        List<DRequirement> reqs = nextLevel.requirements;
        if (!ValidateRequirements(player, city, reqs))
            return UnitValidationResult.RequirementsNotMet;

        if (instantUpgrade)
        {
            //validate premium cost
            if (!UpgradeUtils.ValidatePremiumCosts(player, nextLevel.GetPremiumCosts(), playSounds))
                return UnitValidationResult.NotEnoughPremiumCurrency;
        }
        else
        {
            //validate unit cost
            if (!UpgradeUtils.ValidateCosts(player, nextLevel.costs, playSounds, 1))
                return UnitValidationResult.NotEnoughCurrency;
        }
        //player can upgrade unit!
        return UnitValidationResult.Success;
    }

    /// <summary>
    /// A null or empty list counts as met; the first unmet requirement returns false.
    /// </summary>
    public static bool ValidateRequirements(Player player, City city, List<DRequirement> requirements)
    {
        if (requirements != null)
        {
            for (int i = 0; i < requirements.Count; i++)
            {
                DRequirement req = requirements[i];
                if (!req.CheckRequirementMet(player, city)) return false;
            }
        }

        return true;
    }

    public static long GetFacilityTroops(string subtype)
    {
        // Counts only units held in the current player's home city.
        City home = Player.GetCurrentHome();
        return home.GetUnitCountByUnit(subtype);
    }

    public static long GetBunkeredTroops(string subtype)
    {
        City home = Player.GetCurrentHome();
        Structure structure = home.GetStructureByBuildingType(StructureType.Shelter);
        // Returns the quantity of the first shelter unit with this subtype, or 0 when there is no
        // shelter or no such unit.
        Unit unit = structure == null ? null : structure.GetFullUnitList().Find((u) => u.Subtype.Equals(subtype));
        return unit == null ? 0 : unit.Quantity;
    }

    /// <summary>
    /// Sums the subtype over every city except the home one, every march, and every stationed group
    /// of the current player.
    /// </summary>
    public static long GetDeployedTroops(string subtype)
    {
        long count = 0;
        Player player = Player.GetCurrentPlayer();
        List<City> cities = player.GetCities();
        for (int i = 0; i < cities.Count; i++)
        {
            City cityFrom = cities[i];
            // Home troops are excluded here; GetFacilityTroops counts them.
            if (cityFrom.Subtype.Equals("home")) continue;
            count += cityFrom.GetUnitCountByUnit(subtype);
        }

        List<March> marches = player.GetMarches();
        for (int i = 0; i < marches.Count; i++)
        {
            int numUnits = marches[i].units.Count;
            for (int j = 0; j < numUnits; j++)
            {
                Unit unit = marches[i].units[j];
                if (unit.Subtype.Equals(subtype))
                {
                    count += unit.Quantity;
                }
            }
        }

        for (int i = 0; i < player.stationedUnits.Count; i++)
        {
            StationedUnits su = player.stationedUnits[i];
            if (su.units.Count > 0)
            {
                for (int j = 0; j < su.units.Count; j++)
                {
                    Unit unit = su.units[j];
                    if (unit.Subtype.Equals(subtype))
                    {
                        count += unit.Quantity;
                    }
                }
            }
        }

        return count;
    }
    
}
