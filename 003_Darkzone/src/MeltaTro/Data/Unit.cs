/*
 * Represents a stack of one unit subtype: its quantity, owner, attributes, costs and requirements,
 * loaded from a UnitMold. Attribute values are scaled by the current player's stats and by the
 * march or city holding the stack, but only when that player owns it. Static helpers compute
 * production resource costs, production time and premium cost for a type, tier and quantity.
 * ProductionQueue calls these helpers, and its hospital multipliers cut both time and cost for
 * healing.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Core;

namespace MeltaTro.Data
{
	public class Unit : GameData, IPowerContributor, INameable
	{
        public List< Requirement> requirements;
        public List<Cost> costs;
        public List<Attribute> attributes;
		private string _owner_name;
        private int _owner_icon;

		public Unit(string type, string subtype) : base(type, subtype)
		{
            requirements = new List< Requirement>();
			costs = new List<Cost>();
			attributes = new List<Attribute>();
		}
		
		public Unit(UnitMold mold) : this(mold.type, mold.subtype)
		{
			Name = mold.name;
			Quantity = mold.quantity;
            Owner = mold.owner;
            CopyArrayToList(mold.requirements, requirements);
			CopyArrayToList(mold.costs, costs);
			CopyArrayToList(mold.attributes, attributes);
			UnitType = (UnitType)mold.unit_type;
			CombatType = (CombatType)mold.combat_type;
			Tier = mold.tier;
			Power = mold.power;
			BuildCost = mold.build_cost;
			_owner_name = mold._owner_name;
			_owner_icon = mold._owner_icon;
		}

		public string Name
		{
			get; set;
		}
        public long Quantity
		{
			get; set;
		}
        public long Owner
		{
			get; set;
		}
		public UnitType UnitType
		{
            get; set;
		}
		public CombatType CombatType
		{
            get; set;
		}
		public int Tier
		{
			get; set;
		}
		public long Power
		{
			get; set;
		}
		public int BuildCost
		{
			get; set;
		}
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
		
		public static explicit operator Unit(UnitMold mold)
		{
            if (mold == null)
            {
                return null;
            }
            return new Unit(mold);
		}
		
		public double CalculateAttribute(GameData parent, string attributeSubtype, bool multiplyQuantity = true)
        {
            double modifier = 1.0;

            // Enhancement
            Player player = Player.GetCurrentPlayer();
            // Stacks owned by other players get their raw attribute values with no bonuses.
            if (Owner == player.UniqueId)
            {
				modifier += player.GetStatValue(UnitType.Subtype + "_" + attributeSubtype + "_modifier");

                // Battle System Modifier
                if (parent is March)
                {
                    March march = (March)parent;
                    // Speed never receives the combat stat modifier, only the unit stat modifier
                    // for speed.
                    modifier += (attributeSubtype == "speed" ? 0 : march.GetCombatStatModifier()) + march.GetUnitStatModifier(attributeSubtype);
                }
                else if (parent is City)
                {
                    City city = (City)parent;
                    modifier += (attributeSubtype == "speed" ? 0 : city.GetCombatStatModifier()) + city.GetUnitStatModifier(attributeSubtype);
                }
            }

            // Example: attack 10 with a player stat of 0.2, a city combat modifier of 0.1 and a
            // unit modifier of 0.05 gives a modifier of 1.35. Over 100 units the result is 1350,
            // rounded to 5 decimals.
            return Math.Round(GetAttributeValue(attributeSubtype) * modifier * (multiplyQuantity ? Quantity : 1), 5);
		}

        private float GetAttributeValue(string attributeSubtype)
        {
            // A missing attribute counts as 0.
            Attribute att = attributes.Get(attributeSubtype);
            return att != null ? att.Value : 0.0f;
        }

		public int GetAttack()
		{
			Attribute attribute = attributes.Get("attack");
			// Each of these getters returns 0 when the attribute is absent.
			if (attribute == null)
			{
				return 0;
			}
			return attribute.Value;
		}
		
		public int GetDefense()
		{
			Attribute attribute = attributes.Get("defense");
			if (attribute == null)
			{
				return 0;
			}
			return attribute.Value;
		}
		
		public int GetHealth()
		{
			Attribute attribute = attributes.Get("health");
			if (attribute == null)
			{
				return 0;
			}
			return attribute.Value;
		}
		
		public int GetSpeed()
		{
			Attribute attribute = attributes.Get("speed");
			if (attribute == null)
			{
				return 0;
			}
			return attribute.Value;
		}

        public int GetLoad()
        {
            Attribute attribute = attributes.Get("load");
            if (attribute == null)
            {
                return 0;
            }
            return attribute.Value;
        }
		
		public long GetStatValue(UnitStatType statType)
		{
			switch (statType)
			{
			case UnitStatType.Attack:
				return GetAttack();
			case UnitStatType.Defense:
				return GetDefense();
			case UnitStatType.Health:
				return GetHealth();

            case UnitStatType.Load:
                return GetLoad();
			case UnitStatType.Power:
				return Power;
			case UnitStatType.Speed:
				return GetSpeed();
			default:
				// Any stat type without a case here throws instead of returning a value.
				throw new System.MissingMemberException("UnitStatType does not have a mapped value: " + statType);
			}
		}

		public static Unit Create(string unitSubtype, long ownerUid, long quantity)
		{
			UnitMold mold = MoldManager.Get().GetMold<UnitMold>(unitSubtype);
			if (mold == null)
			{
				LogUtils.LogError("Could not find unit mold for subtype: " + unitSubtype);
				return null;
			}

			// Owner and quantity from the mold are overridden by the arguments. A missing mold
			// yields null after logging an error.
			return new Unit(mold) { Owner = ownerUid, Quantity = quantity };
		}

		public long GetCurrentPower()
		{
			return Power * Quantity;
		}
		
		public List<Cost> GetProductionCosts(bool hospital)
		{
			return GetProductionCosts(hospital, Quantity);
		}
		
		public List<Cost> GetProductionCosts(bool hospital, long customQuantity)
		{
            if (customQuantity == 0)
            {
                LogUtils.LogWarning("Quantity is zero");
            }
			List<Cost> productionCosts = new List<Cost>(costs.Count);

            string statType = UnitType.Subtype + "_t" + Tier + "_cost_modifier";
            Player player = Player.GetCurrentPlayer();
            // A stat named "<type>_t<tier>_cost_modifier" is a fractional reduction. A value of
            // 0.1 leaves 90% of each cost.
            double totalReductions = 1.0 - player.GetStatValue(statType);

            for (int i = 0; i < costs.Count; i++)
            {
                Cost cost = costs[i];
                // Rounding happens per unit before multiplying by the quantity. Example: cost 105
                // at 0.9 gives 94.5, rounded up to 95, times 20 units for 1900, and a hospital
                // then charges ceil(1900 × 0.02) = 38.
                long amount = (long)Math.Ceiling(cost.Quantity * totalReductions);
                amount *= customQuantity;
				if (hospital)
				{
					amount = (long)Math.Ceiling(amount * ProductionQueue.HospitalCostMultiplier);
				}
				// Zero amounts are dropped, so a zero quantity only logs a warning and returns an
				// empty list.
				if (amount > 0)
				{
					productionCosts.Add(new Cost(cost.Subtype, cost.TargetSubtype, amount));
				}
            }

            return productionCosts;
		}
		
		public static List<Cost> GetProductionCosts(bool hospital, string unitSubtype, long customQuantity)
		{
		    Player player = Player.GetCurrentPlayer();
			// Returns null instead of an empty list when there is no player or controller.
			if (player == null || player.Controller == null)
			{
				return null;
			}
			// The base data comes from the cached unit of that subtype rather than from this
			// instance. The formula below matches the instance overload.
			Unit unitData = GameManager.Instance.InstanceManager.UnitCache.GetUnits().Get(unitSubtype);
			List<Cost> productionCosts = new List<Cost>(unitData.costs.Count);
				
            string statType = unitData.UnitType.Subtype + "_t" + unitData.Tier + "_cost_modifier";
		    double totalReductions = 1.0 - player.GetStatValue(statType);

            for (int i = 0; i < unitData.costs.Count; i++)
            {
                Cost cost = unitData.costs[i];
		        long amount = (long)Math.Ceiling(cost.Quantity * totalReductions);
				amount *= customQuantity;
				if (hospital)
				{
					amount = (long)Math.Ceiling(amount * ProductionQueue.HospitalCostMultiplier);
				}
				if (amount > 0)
				{
					productionCosts.Add(new Cost(cost.Subtype, cost.TargetSubtype, amount));
				}
            }
		    
		    return productionCosts;
		}
		
		public long GetPremiumCosts(bool hospital)
		{
			return GetPremiumCosts(GetProductionCosts(hospital), UnitType, BuildCost, Quantity, hospital);
		}
		
		public static long GetPremiumCosts(List<Cost> costs, UnitType unitType, int buildCost, long unitQuantity, bool hospital)
		{
			// A zero or negative quantity costs nothing.
			if (unitQuantity <= 0)
			{
				return 0;
			}

			// The premium price is the currency needed to cover the resource costs plus the cost
			// of skipping the reduced production time.
			long premiumCost = UpgradeUtils.GetPremiumCurrencyCosts(costs, true);
			// Reductions are applied for both hospital and normal training timing.
			premiumCost += CostUtils.GetTimeCost(CalculateProductionTimeSeconds(unitType, buildCost, true, unitQuantity, hospital), true);
			return premiumCost;
		}
		
		public static long CalculateProductionTimeSeconds(UnitType unitType, int buildCost, bool includeReductions, long quantity, bool hospital)
		{
            double time = 1.0;
			if (includeReductions)
			{
				string statType = hospital ? "hospital" : "produce";
                Player player = Player.GetCurrentPlayer();
				// The stat "<type>_hospital_speed_modifier" or "<type>_produce_speed_modifier"
				// divides the build time. When no such stat exists the divisor stays 1.
				Stat productionReductions = player.CalculateStat(unitType.Subtype + "_" + statType + "_speed_modifier");
				if (productionReductions != null)
				{
					time = productionReductions.CalculateValue();
				}
			}
			// Example: buildCost 30 with a divisor of 1.5 gives 20 s per unit and 200 s for 10
			// units. A hospital multiplies by 0.05, giving 1 s per unit and 10 s in total.
			// Rounding up happens once, after multiplying by the quantity.
			double productionTime = buildCost / time;
			if (hospital)
			{
				productionTime *= ProductionQueue.HospitalTimeMultiplier;
			}
			return (long)Math.Ceiling(productionTime * quantity);
		}

		/// <summary>
		/// Returns the aggregated total health by number of units. 
		/// </summary>
		public long GetTotalHealthByQuantity()
		{
			return GetHealth() * Quantity;
		}
		
		public bool IsAlien()
		{
			// The comparison ignores case.
			return UnitType.Subtype.Equals("alien", StringComparison.OrdinalIgnoreCase);
		}
		
		public bool IsDefenseUnit()
		{
			// A unit with no speed attribute also reads as speed 0 and counts as a defense.
			return GetSpeed() == 0;
		}

		public string GetName()
		{
			return Name;
		}

		public Unit Clone()
		{
			// The clone is rebuilt from the mold, so its attributes and costs come fresh from the
			// mold data. Only the subtype, owner, quantity, owner name and owner icon carry over.
			Unit clone = Create(Subtype, Owner, Quantity);
			clone.NetworkOwnerName = _owner_name;
			clone.NetworkOwnerIcon = _owner_icon;
			return clone;
		}
	}
}
