/*
 * One research level built from a ResearchLevelMold: upgrade time, power gain, cooldown and
 * reward, plus private requirement, cost, stat and buff lists handed out by the getters. The
 * getters return the fields themselves, so a caller that modifies a returned list modifies this
 * level.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
	public class ResearchLevel : GameData, IUpgradeLevel
	{
		public int UpgradeCost { get; set; }			
		public long PowerGain { get; set; }				
        public int Cooldown {get; set;}
        public Reward Reward { get;  set;}	

		private List<Requirement> requirements;			
		private List<Cost> costs;						
		private List<Stat> stats;						
		private List<Buff> buffs;						

		/// <summary>
		/// This constructor only sizes the lists from the mold arrays via GetSafeArrayDimension,
		/// and filling them is left to the one-argument constructor. A level built with this
		/// constructor alone has empty lists and default scalar values.
		/// </summary>
		public ResearchLevel(ResearchLevelMold mold, string type, string subtype) : base(type, subtype)
		{
			requirements = new List<Requirement>(mold.requirements.GetSafeArrayDimension());
			costs = new List<Cost>(mold.costs.GetSafeArrayDimension());
			stats = new List<Stat>(mold.stats.GetSafeArrayDimension());
			buffs = new List<Buff>(mold.buffs.GetSafeArrayDimension());
		}

		public ResearchLevel(ResearchLevelMold level) : this(level, level.type, level.subtype)
		{
			UpgradeCost = level.upgrade_cost;
			PowerGain = level.power;
            Reward = level.reward;
            Cooldown = level.cooldown;

			CopyArrayToList(level.requirements, requirements);
			CopyArrayToList(level.costs, costs);
			CopyArrayToList(level.stats, stats);
			CopyArrayToList(level.buffs, buffs);
		}
		
		public List<Cost> GetUpgradeCosts()
		{
			return costs;
		}

		public List<Requirement> GetUpgradeRequirements()
		{
			return requirements;
		}

		/// <summary>
		/// The interface's time cost maps to UpgradeCost, copied from the mold's upgrade_cost. The
		/// costs list is returned separately by GetUpgradeCosts.
		/// </summary>
		public int GetUpgradeTimeCost()
		{
			return UpgradeCost;
		}

		public Reward GetLevelReward()
		{
            return Reward;
		}

		public long GetPowerGain()
		{
			return PowerGain;
		}

		public List<Stat> GetStats()
		{
			return stats;
		}

		public List<Buff> GetBuffs()
		{
			return buffs;
		}

		public UpgradeType GetUpgradeType()
		{
			return UpgradeType.Research;
		}
	}


}
