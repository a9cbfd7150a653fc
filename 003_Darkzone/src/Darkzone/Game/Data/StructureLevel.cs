/*
 * Describes one level of a structure: its upgrade cost, power, capacities, rewards, and the
 * currency, unit, requirement, cost, stat and allowance lists loaded from a StructureLevelMold.
 * The mold-only constructor sizes every list from its mold array. The fuller mold constructor
 * chains to it, then copies the scalars and fills each list with CopyArrayToList. Structure
 * reaches these objects through its levels collection and casts its current ILevel back to
 * StructureLevel to read capacities, production and generated resources. The list getters hand out
 * the live lists, so changes made through them or through the Add methods are seen by every holder
 * of this level.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;
using System.Collections.Generic;

namespace Darkzone.Game.Data
{
    public class StructureLevel : GameData, IUpgradeLevel, ILevel
    {
        protected List<RandomReward> executeRewards;
        protected List<Currency> generate;
        protected List<Currency> limit;
        protected List<Currency> storage;
        protected List<Currency> protection;
        protected List<Unit> production;
        protected List<Requirement> requirements;
        protected List<Cost> costs;
        protected List<Stat> stats;
        protected List<StructureAllowance> structureAllowances;

        /// <summary>
        /// Only allocates the lists, with capacities taken from the mold arrays. Called on its own,
        /// it leaves every list empty and every scalar at its default, because the copying happens
        /// in the other constructor.
        /// </summary>
        public StructureLevel(StructureLevelMold mold, string type, string subtype) : base(type, subtype)
        {
            generate = new List<Currency>(mold.generate.GetSafeArrayDimension());
            limit = new List<Currency>(mold.limit.GetSafeArrayDimension());
            storage = new List<Currency>(mold.storage.GetSafeArrayDimension());
            protection = new List<Currency>(mold.protection.GetSafeArrayDimension());
            production = new List<Unit>(mold.production.GetSafeArrayDimension());
            requirements = new List<Requirement>(mold.requirements.GetSafeArrayDimension());
            costs = new List<Cost>(mold.costs.GetSafeArrayDimension());
            stats = new List<Stat>(mold.stats.GetSafeArrayDimension());
            structureAllowances = new List<StructureAllowance>(mold.structure_allowances.GetSafeArrayDimension());
            executeRewards = new List<RandomReward>(mold.execute_rewards.GetSafeArrayDimension());
        }

        /// <summary>
        /// Runs the allocating constructor with the mold's own type and subtype, then copies the
        /// scalars and fills the lists that constructor created.
        /// </summary>
        public StructureLevel(StructureLevelMold structureLevel) : this(structureLevel, structureLevel.type, structureLevel.subtype)
        {
            this.UpgradeCost          = structureLevel.upgrade_cost;
            this.PowerGain            = structureLevel.power;
            this.AttackPower          = structureLevel.attack;
            this.UnitCapacity         = structureLevel.unit_capacity;
            this.ProductionUnitCapacity = structureLevel.production_capacity;
            this.StaticUnitCapacity   = structureLevel.static_unit_capacity;
            this.Reward               = structureLevel.reward;
            this.DestructionReward    = structureLevel.destruction_reward;
            this.DemolitionReward     = structureLevel.demolition_reward;

            CopyArrayToList(structureLevel.execute_rewards, executeRewards);
            CopyArrayToList(structureLevel.costs, costs);
            CopyArrayToList(structureLevel.requirements, requirements);
            CopyArrayToList(structureLevel.generate, generate);
            CopyArrayToList(structureLevel.limit, limit);
            CopyArrayToList(structureLevel.storage, storage);
            CopyArrayToList(structureLevel.protection, protection);
            CopyArrayToList(structureLevel.production, production);
            CopyArrayToList(structureLevel.structure_allowances, structureAllowances);
            CopyArrayToList(structureLevel.stats, stats);

        }

        public int UpgradeCost { get; set; }

        public long PowerGain { get; set; }

        public int AttackPower { get; set; }

        /// <summary>
        /// Base capacity that Structure.GetUnitCapacity may raise with the owner's station or
        /// hospital bonus stat.
        /// </summary>
        public int UnitCapacity { get; set; }

        /// <summary>
        /// Read by Structure.GetProductionCapacity only when the structure's target production
        /// queue matches.
        /// </summary>
        public int ProductionUnitCapacity { get; set; }

        public int StaticUnitCapacity { get; set; }

        public Reward Reward { get; set; }

        public Reward DestructionReward { get; set; }

        public Reward DemolitionReward { get; set; }

        /// <summary>
        /// Live list built from the mold's generate array; Structure.GetResourceProduction reads
        /// only its first entry.
        /// </summary>
        public List<Currency> GeneratedResources
        {
            get { return generate; }
        }

        public List<Currency> GenerateLimits
        {
            get { return limit; }
        }

        public List<Currency> Storage
        {
            get { return storage; }
        }
        public List<Currency> Protection
        {
            get { return protection; }
        }

        public List<Unit> Production
        {
            get { return production; }
        }

        public List<Cost> Costs
        {
            get { return costs; }
        }

        public List<Requirement> Requirements
        {
            get { return requirements; }
        }

        public List<RandomReward> ExecuteRewards
        {
            get { return executeRewards; }
        }

        public void AddGenerateCurrency(Currency currency)
        {
            generate.Add(currency);
        }

        public void AddCurrencyLimit(Currency currency)
        {
            limit.Add(currency);
        }
        public void AddCurrencyStorage(Currency currency)
        {
            storage.Add(currency);
        }

        public void AddCurrencyProtection(Currency currency)
        {
            protection.Add(currency);
        }
        public void AddRequirement(Requirement requirement)
        {
            requirements.Add(requirement);
        }

        public void AddCost(Cost cost)
        {
            costs.Add(cost);
        }

    #region UpgradeLevel

        public List<Cost> GetUpgradeCosts()
        {
            return costs;
        }

        public List<Requirement> GetUpgradeRequirements()
        {
            return requirements;
        }

        public List<StructureAllowance> GetStructureAllowances()
        {
            return structureAllowances;
        }

        /// <summary>
        /// Upgrade time comes from the UpgradeCost property, which the constructor loads from the
        /// mold's upgrade_cost field.
        /// </summary>
        public int GetUpgradeTimeCost()
        {
            return UpgradeCost;
        }

        public Reward GetLevelReward()
        {
            return Reward;
        }

    #endregion UpgradeLevel

        /// <summary>
        /// False both when the list is null and when it is empty; HasStorage and HasProtection
        /// follow the same rule.
        /// </summary>
        public bool GeneratesResources()
        {
            return generate != null && generate.Count > 0;
        }

        public bool HasStorage()
        {
            return storage != null && storage.Count > 0;
        }

        public bool HasProtection()
        {
            return protection != null && protection.Count > 0;
        }

        public long GetPowerGain()
        {
            return PowerGain;
        }

        public List<Stat> GetStats()
        {
            return stats;
        }

        public Reward GetDemolishReward()
        {
            return DemolitionReward;
        }

        /// <summary>
        /// Returns the first stat whose Subtype matches. A null stats list or null argument is
        /// logged as an error and yields null, as does no match.
        /// </summary>
        public Stat GetStatBySubtype(string subtype)
        {
            if(stats == null)
            {
                LogUtils.LogError("Stats array for this structure is null");
                return null;
            }
            if(subtype == null)
            {
                LogUtils.LogError("Subtype is null");
                return null;
            }
            for(int i = 0; i < stats.Count; i++)
            {
                Stat stat = stats[i];
                if(stat != null && stat.Subtype != null && stat.Subtype.Equals(subtype))
                {
                    return stat;
                }
            }
            return null;
        }
        /// <summary>
        /// Matches the argument against each stat's Name rather than its Subtype. Null handling and
        /// the first-match rule are the same as in GetStatBySubtype.
        /// </summary>
        public Stat GetStatByName(string subtype)
        {
            if(stats == null)
            {
                LogUtils.LogError("Stats array for this structure is null");
                return null;
            }
            if(subtype == null)
            {
                LogUtils.LogError("Subtype is null");
                return null;
            }
            for(int i = 0; i < stats.Count; i++)
            {
                Stat stat = stats[i];
                if(stat != null && stat.Name != null && stat.Name.Equals(subtype))
                {
                    return stat;
                }
            }
            return null;
        }

        public UpgradeType GetUpgradeType()
        {
            return UpgradeType.Structure;
        }

        /// <summary>
        /// Matches on subtype alone, so owner and quantity on the production entries are ignored;
        /// an empty production list means nothing can be produced.
        /// </summary>
        public bool CanProduce(string unitSubtype)
        {
            for (int i = 0; i < production.Count; ++i)
            {
                Unit unit = production[i];
                if (unit.Subtype.Equals(unitSubtype))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same subtype-only test as the string overload, reading the subtype from the
        /// given unit.
        /// </summary>
        public bool CanProduce(Unit unit)
        {
            for (int i = 0; i < production.Count; ++i)
            {
                Unit producedUnit = production[i];
                if (producedUnit.Subtype.Equals(unit.Subtype))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the limit entry for the currency subtype through the list's Get extension. A
        /// currency with no configured limit reports 0.
        /// </summary>
        public long GetStorageLimit(string currencySubtype)
        {
            Currency currency = limit.Get(currencySubtype);
            return currency != null ? currency.Quantity : 0;
        }

    }
}
