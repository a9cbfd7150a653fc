/*
 * Represents one level of a structure, built from a StructureLevelMold. It holds scalar stats and
 * rewards plus lists of generated, limited, stored and protected currencies, producible units,
 * costs, requirements, stats, allowances, execute rewards and attributes. The three-argument
 * constructor only creates the empty lists, sized from the mold, and the mold-only constructor
 * then fills them, so both must run for a complete level. Getters hand out the live lists, and the
 * Add methods append to them in place. GetAttributeValue combines a level attribute with the
 * current player's stat modifier.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class StructureLevel : GameData, IUpgradeLevel, ILevel
	{
		/// <summary>
		/// Creates every list empty, with its capacity taken from the matching mold array. Nothing
		/// is copied here, so a level made with only this constructor has empty lists and default
		/// stats.
		/// </summary>
		public StructureLevel(StructureLevelMold mold, string type, string subtype)
			: base(type, subtype)
		{
			generate = new List<Currency>(mold.generate.GetSafeArrayDimension(0));
			limit = new List<Currency>(mold.limit.GetSafeArrayDimension(0));
			storage = new List<Currency>(mold.storage.GetSafeArrayDimension(0));
			protection = new List<Currency>(mold.protection.GetSafeArrayDimension(0));
			production = new List<Unit>(mold.production.GetSafeArrayDimension(0));
			requirements = new List<Requirement>(mold.requirements.GetSafeArrayDimension(0));
			costs = new List<Cost>(mold.costs.GetSafeArrayDimension(0));
			stats = new List<Stat>(mold.stats.GetSafeArrayDimension(0));
			structureAllowances = new List<StructureAllowance>(mold.structure_allowances.GetSafeArrayDimension(0));
			executeRewards = new List<RandomReward>(mold.execute_rewards.GetSafeArrayDimension(0));
			attributes = new List<Attribute>(mold.attributes.GetSafeArrayDimension(0));
		}

		/// <summary>
		/// The chained constructor runs first, so every list exists before the copies below fill
		/// it.
		/// </summary>
		public StructureLevel(StructureLevelMold structureLevel) : this(structureLevel, structureLevel.type, structureLevel.subtype)
		{
			UpgradeCost = structureLevel.upgrade_cost;
			PowerGain = structureLevel.power;
			UnitCapacity = structureLevel.unit_capacity;
			ProductionUnitCapacity = structureLevel.production_capacity;
			StaticUnitCapacity = structureLevel.static_unit_capacity;
			Reward = (Reward)structureLevel.reward;
			DestructionReward = (Reward)structureLevel.destruction_reward;
			DemolitionReward = (Reward)structureLevel.demolition_reward;
			FriendCollectReward = (Reward)structureLevel.friend_collect_reward;

			CopyArrayToList<RandomRewardMold, RandomReward>(structureLevel.execute_rewards, executeRewards);
			CopyArrayToList<CostMold, Cost>(structureLevel.costs, costs);
			CopyArrayToList<RequirementMold, Requirement>(structureLevel.requirements, requirements);
			CopyArrayToList<CurrencyMold, Currency>(structureLevel.generate, generate);
			CopyArrayToList<CurrencyMold, Currency>(structureLevel.limit, limit);
			CopyArrayToList<CurrencyMold, Currency>(structureLevel.storage, storage);
			CopyArrayToList<CurrencyMold, Currency>(structureLevel.protection, protection);
			CopyArrayToList<UnitMold, Unit>(structureLevel.production, production);
			CopyArrayToList<StructureAllowanceMold, StructureAllowance>(structureLevel.structure_allowances, structureAllowances);
			CopyArrayToList<StatMold, Stat>(structureLevel.stats, stats);
			CopyArrayToList<AttributeMold, Attribute>(structureLevel.attributes, attributes);
		}

		#region Structure Level Stat

		/// <summary>
		/// GetUpgradeTimeCost reports this same value as the level's upgrade time cost.
		/// </summary>
		public int UpgradeCost { get; set; }

		public long PowerGain { get; set; }

		public int UnitCapacity { get; set; }

		public int ProductionUnitCapacity { get; set; } // Unit production

		public int StaticUnitCapacity { get; set; }

		public Reward Reward { get; set; }

		public Reward DestructionReward { get; set; }

		public Reward DemolitionReward { get; set; }

		public Reward FriendCollectReward { get; set; }
		#endregion

		#region Structure Level Containers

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

		#endregion

		public static explicit operator StructureLevel(StructureLevelMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			return new StructureLevel(mold);
		}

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
		protected List<Attribute> attributes;


		/// <summary>
		/// The structure argument is unused; the result is the level's own attribute value scaled
		/// by the current player's stat, one plus the named modifier.
		/// </summary>
		public int GetAttributeValue(Structure structure, string attributeSubtype)
		{
			// The player's stat is read on every call, so the same level can report different
			// values as the player's modifiers change.
			Player player = Player.GetCurrentPlayer();

			// A level without the named attribute reports zero, as GetAttack does.
			Attribute attribute = attributes.Get(attributeSubtype);
			if (attribute == null)
			{
				return 0;
			}

			// The stat key is built from the attribute subtype, so attack gives
			// structure_attack_modifier. With a Value of 200 and a stat of 0.25, the product is
			// 250.
			double value = attribute.Value * (1d + player.GetStatValue("structure_" + attributeSubtype + "_modifier"));

			// The cast truncates, so rounding to five decimals first turns a floating result such
			// as 56.99999999999999 into 57 instead of 56. A true fraction such as 11.5 still
			// becomes 11.
			return (int)Math.Round(value, 5);
		}

		/// <summary>
		/// Reads the raw attack attribute with no player modifier, unlike GetAttributeValue.
		/// </summary>
		public int GetAttack()
		{
			Attribute attack = attributes.Get("attack");
			return attack == null ? 0 : attack.Value;
		}

		/// <summary>
		/// These Add methods change the same lists the getters return, so every holder of this
		/// level sees the addition.
		/// </summary>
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

		/// <summary>
		/// Returns the same live cost list as Costs, and the next method the same requirement list
		/// as Requirements, not copies.
		/// </summary>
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

		public int GetUpgradeTimeCost()
		{
			return UpgradeCost;
		}

		public Reward GetLevelReward()
		{
			return Reward;
		}

		/// <summary>
		/// This check and the next two are true only for a non-null, non-empty list.
		/// </summary>
		public bool GeneratesResources()
		{
			return generate != null && generate.Count > 0;
		}

		public bool HasStorage()
		{
			return (storage != null && storage.Count > 0);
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

		public Stat GetStatBySubtype(string subtype)
		{
			if (stats == null)
			{
				LogUtils.LogError("Stats array for this structure is null");
				return null;
			}
			if (subtype == null)
			{
				LogUtils.LogError("Subtype is null");
				return null;
			}
			// Skips null entries and entries without a subtype; the first match wins.
			for (int counter1 = 0; counter1 < stats.Count; counter1++)
			{
				Stat stat = stats[counter1];
				if (stat != null)
				{
					if (stat.Subtype != null && stat.Subtype.Equals(subtype))
					{
						return stat;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on Name, not Subtype, although the parameter is called subtype; otherwise it
		/// mirrors GetStatBySubtype.
		/// </summary>
		public Stat GetStatByName(string subtype)
		{
			if (stats == null)
			{
				LogUtils.LogError("Stats array for this structure is null");
				return null;
			}
			if (subtype == null)
			{
				LogUtils.LogError("Subtype is null");
				return null;
			}
			for (int counter1 = 0; counter1 < stats.Count; counter1++)
			{
				Stat stat = stats[counter1];
				if (stat != null)
				{
					if (stat.Name != null && stat.Name.Equals(subtype))
					{
						return stat;
					}
				}
			}
			return null;
		}

		public UpgradeType GetUpgradeType()
		{
			return UpgradeType.Structure;
		}

		/// <summary>
		/// Both overloads compare subtypes against the production units and stop at the first
		/// match. A null unit passed to the second overload throws NullReferenceException.
		/// </summary>
		public bool CanProduce(string unitSubtype)
		{
			for (int counter1 = 0; counter1 < production.Count; counter1++)
			{
				Unit producing = production[counter1];
				if (producing.Subtype.Equals(unitSubtype))
				{
					return true;
				}
			}
			return false;
		}

		public bool CanProduce(Unit unit)
		{
			for (int counter1 = 0; counter1 < production.Count; counter1++)
			{
				Unit producing = production[counter1];
				if (producing.Subtype.Equals(unit.Subtype))
				{
					return true;
				}
			}
			return false;
		}

		public long GetStorageLimit(string currencySubtype)
		{
			// Reads the limit list exposed as GenerateLimits, not Storage; a subtype absent from
			// that list gives 0.
			Currency currency = limit.Get(currencySubtype);
			return currency != null ? currency.Quantity : 0;
		}
	}
}
