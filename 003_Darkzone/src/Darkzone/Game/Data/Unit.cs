/*
 * Describes a unit: its stats, plus a quantity and an owner, along with the pricing and timing
 * rules used for production. Create looks up the mold by subtype and overrides its owner and
 * quantity. Resource costs scale each base cost by one minus the player's cost modifier for the
 * unit's type and tier, then multiply by quantity, then apply the hospital multiplier. Premium
 * cost adds a time charge from CalculateProductionTimeSeconds, which divides the build cost by the
 * player's speed stat. Power and total health grow linearly with quantity.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using Darkzone.Game.Data.Json;


namespace Darkzone.Game.Data
{
    public class Unit : GameData,
        IPowerContributor,
        INameable
    {
        #region Public Variables
        public List<Requirement> requirements;

        public List<Cost> costs;
        #endregion

        #region Local Variables
        /// <summary>
        /// These are carried through Clone so a copy keeps the owner's name and icon.
        /// </summary>
        private string _owner_name;
        private int _owner_icon;
        #endregion

        #region Constructors
        public Unit(string type, string subtype)
            : base(type, subtype)
        {
            requirements = new List<Requirement>();
            costs = new List<Cost>();
        }

        public Unit(UnitMold mold)
            : this(mold.type, mold.subtype)
        {
            Name = mold.name;
            Quantity = mold.quantity;
            Owner = mold.owner;
            CopyArrayToList(mold.requirements, requirements);
            CopyArrayToList(mold.costs, costs);
            UnitType = (UnitType)mold.unit_type;
            Tier = mold.tier;
            Attack = mold.attack;
            Defense = mold.defense;
            Health = mold.health;
            Speed = mold.speed;
            Load = mold.load;
            Power = mold.power;
            BuildCost = mold.build_cost;
            _owner_name = mold._owner_name;
            _owner_icon = mold._owner_icon;
        }
        #endregion

        #region Properties
        public string Name { get; set; }
        public long Quantity { get; set; }
        public long Owner { get; set; }
        public UnitType UnitType { get; set; }
        public int Tier { get; set; }
        public int Attack { get; set; }
        public int Defense { get; set; }
        public int Health { get; set; }
        public int Speed { get; set; }
        public int Load { get; set; }
        public long Power { get; set; }
        public int BuildCost { get; set; }

        public string NetworkOwnerName 
        { 
            get
            {
                return _owner_name;
            }
            set
            {
                _owner_name = value;
            }
        }

        public int NetworkOwnerIcon
        {
            get
            {
                return _owner_icon;
            }
            set
            {
                _owner_icon = value;
            }
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Maps each stat kind to its property. Any enum value without a case throws
        /// MissingMemberException, and UnitCache.Init calls this for every UnitStatType value.
        /// </summary>
        public long GetStatValue(UnitStatType statType)
        {
            switch(statType)
            {
                case UnitStatType.Attack:
                    return Attack;
                case UnitStatType.Defense:
                    return Defense;
                case UnitStatType.Health:
                    return Health;
                case UnitStatType.Load:
                    return Load;
                case UnitStatType.Power:
                    return Power;
                case UnitStatType.Speed:
                    return Speed;
                default:
                    throw new MissingMemberException("UnitStatType does not have a mapped value: " + statType);
            }
        }

        /// <summary>
        /// Logs an error and returns null when no mold matches the subtype. The owner and quantity
        /// given here replace the mold's values.
        /// </summary>
        public static Unit Create(string unitSubtype, long ownerUid, long quantity)
        {
            var manager = MoldManager.Get();
            var mold    = manager.GetMold<UnitMold>(unitSubtype);
            if(mold == null)
            {
                LogUtils.LogError("Could not find unit mold for subtype: " + unitSubtype);
                return null;
            }
            return new Unit(mold) 
            {
                Owner = ownerUid, 
                Quantity = quantity
            };
        }
        #endregion

        #region Public Instance Methods
        /// <summary>
        /// Per-unit power times quantity; for example, power 12 with 50 units gives 600.
        /// </summary>
        public long GetCurrentPower()
        {
            return Power * Quantity;
        }

        public List<Cost> GetProductionCosts(bool hospital)
        {
            return GetProductionCosts(hospital, Quantity);
        }

        /// <summary>
        /// Each base cost is multiplied by 1 minus the player's
        /// "&lt;type&gt;_t&lt;tier&gt;_cost_modifier" stat and rounded up per unit. It is then
        /// multiplied by the quantity, and for hospitals multiplied by 0.02 and rounded up again.
        /// For example, base 25 with a 0.5 modifier and 40 units gives 12.5, rounded to 13; 13 * 40
        /// = 520; and in a hospital that becomes 11. Entries at zero or less are dropped, so a zero
        /// quantity gives an empty list after the warning.
        /// </summary>
        public List<Cost> GetProductionCosts(bool hospital, long customQuantity)
        {
            if(customQuantity == 0)
            {
                LogUtils.LogWarning("Quantity is zero");
            }

            var clonedCosts = new List<Cost>(costs.Count);

            var modifierStat = UnitType.Subtype + "_t" + Tier + "_cost_modifier";
            var player       = Player.GetCurrentPlayer();
            var modifier     = 1.0f - player.GetStatValue(modifierStat);
            for(var i = 0; i < costs.Count; i++)
            {
                var cost        = costs[i];
                var finalCost   = (long)Math.Ceiling(cost.Quantity * modifier);
                finalCost      *= customQuantity;

                if(hospital)
                {
                    finalCost = (long)Math.Ceiling(finalCost * ProductionQueue.HospitalCostMultiplier);
                }

                if(finalCost > 0)
                {
                    var finalCostDefinition = new Cost(cost.Subtype, cost.TargetSubtype, finalCost);
                    clonedCosts.Add(finalCostDefinition);
                }
            }

            return clonedCosts;
        }

        /// <summary>
        /// Uses the same formula as the instance overload, but the cost list, type and tier come
        /// from the unit cached in the controller under this subtype. Returns null when there is no
        /// current player or controller.
        /// </summary>
        public static List<Cost> GetProductionCosts(bool hospital, string unitSubtype, long customQuantity)
        {
            var player = Player.GetCurrentPlayer();
            if (player == null || player.Controller == null)
            {
                return null;
            }

            var unit = player.Controller.unitCache.GetUnits().Get(unitSubtype);
            var clonedCosts = new List<Cost>(unit.costs.Count);

            var modifierStat = unit.UnitType.Subtype + "_t" + unit.Tier + "_cost_modifier";
            var modifier = 1.0f - player.GetStatValue(modifierStat);
            for (var i = 0; i < unit.costs.Count; i++)
            {
                var cost = unit.costs[i];
                var finalCost = (long)Math.Ceiling(cost.Quantity * modifier);
                finalCost *= customQuantity;

                if (hospital)
                {
                    finalCost = (long)Math.Ceiling(finalCost * ProductionQueue.HospitalCostMultiplier);
                }

                if (finalCost > 0)
                {
                    var finalCostDefinition = new Cost(cost.Subtype, cost.TargetSubtype, finalCost);
                    clonedCosts.Add(finalCostDefinition);
                }
            }

            return clonedCosts;
        }

        public long GetPremiumCosts(bool hospital)
        {
            return GetPremiumCosts(GetProductionCosts(hospital), UnitType, BuildCost, Quantity, hospital);
        }

        /// <summary>
        /// A zero or negative quantity returns 0 before any lookup. Otherwise the result is the
        /// premium-currency value of the resource costs plus a charge for the production time of
        /// the whole quantity.
        /// </summary>
        public static long GetPremiumCosts(List<Cost> costs, UnitType unitType, int buildCost, long unitQuantity, bool hospital)
        {
            if(unitQuantity <= 0)
            {
                return 0L;
            }

            var currencyCost = UpgradeUtils.GetPremiumCurrencyCosts(costs, true);

            // Reductions are applied for both hospital and normal training timing.
            currencyCost += CostUtils.GetTimeCost(CalculateProductionTimeSeconds(unitType, buildCost, true, unitQuantity, hospital), true);

            return currencyCost;
        }

        /// <summary>
        /// Time per unit is the build cost divided by the player's
        /// "&lt;type&gt;_produce_speed_modifier" stat, or "&lt;type&gt;_hospital_speed_modifier"
        /// for hospitals. The modifier is 1 when the stat is missing or reductions are off.
        /// Hospitals then take 5% of that time. The result is multiplied by quantity and rounded up
        /// once. For example, build cost 120, a modifier of 1.5 and 10 units give 800 seconds, or
        /// 40 in a hospital.
        /// </summary>
        public static long CalculateProductionTimeSeconds(UnitType unitType, int buildCost, bool includeReductions, long quantity, bool hospital)
        {
            var modifier = 1.0f;

            if(includeReductions)
            {
                var subtype  = hospital ? "hospital" : "produce";
                var player   = Player.GetCurrentPlayer();
                var stat     = player.CalculateStat(unitType.Subtype + "_" + subtype + "_speed_modifier");
                if(stat != null)
                {
                    modifier = stat.CalculateValue();
                }
            }

            var time = buildCost / modifier;
            if(hospital)
            {
                time *= ProductionQueue.HospitalTimeMultiplier;
            }

            return (long)Math.Ceiling(time * quantity);
        }

        /// <summary>
        /// Adds the player's unit_speed_modifier to a base of 1, so a stat of 0.25 multiplies speed
        /// by 1.25. Without a player, the base speed is used. The result is rounded to five
        /// decimals.
        /// </summary>
        public static float CalculateSpeed(Player player, Unit unit)
        {
            var modifier = 1.0f;
            if(player != null)
            {
                modifier += player.GetStatValue("unit_speed_modifier");
            }

            return (float)Math.Round(unit.Speed * modifier, 5);
        }

        public long GetTotalHealthByQuantity()
        {
            return this.Health * this.Quantity;
        }

        /// <summary>
        /// Compares the unit type subtype case-insensitively. UnitCache leaves these units out of
        /// its stat maxima.
        /// </summary>
        public bool IsAlien()
        {
            return this.UnitType.Subtype.Equals("alien", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A speed of zero marks a defense unit. UnitCache tracks separate stat maxima for these
        /// units.
        /// </summary>
        public bool IsDefenseUnit()
        {
            return this.Speed == 0;
        }

        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Rebuilds the unit from the mold by subtype rather than copying fields. Stats come from
        /// the mold, and only owner, quantity and the network name and icon carry over.
        /// </summary>
        public Unit Clone()
        {
            var unit = Unit.Create(Subtype, Owner, Quantity);
            unit.NetworkOwnerName = _owner_name;
            unit.NetworkOwnerIcon = _owner_icon;

            return unit;
        }
        #endregion
    }
}
