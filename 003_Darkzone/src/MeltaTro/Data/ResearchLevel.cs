/*
 * One level of a research item, built from its mold. The type/subtype constructor sizes the
 * requirement, cost, stat and buff lists from the mold arrays. The single-argument constructor
 * chains to it, then fills those lists and copies the upgrade cost, power, cooldown and converted
 * reward. The getters return the internal lists themselves, so every caller shares and can change
 * the same instances.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data {
	public class ResearchLevel : GameData, IUpgradeLevel, ILevel {
		public int UpgradeCost { get; set; }
		public long PowerGain { get; set; }
		public int Cooldown { get; set; }
		public Reward Reward { get; set; }

		private List<Requirement> requirements;
		private List<Cost> costs;
		private List<Stat> stats;
		private List<Buff> buffs;

		public ResearchLevel(ResearchLevelMold mold, string type, string subtype) : base (type, subtype) {
			// These values are only initial capacities; the lists stay empty until the mold
			// constructor copies the mold arrays into them.
			requirements = new List<Requirement>(mold.requirements.GetSafeArrayDimension(0));
			costs = new List<Cost>(mold.costs.GetSafeArrayDimension(0));
			stats = new List<Stat>(mold.stats.GetSafeArrayDimension(0));
			buffs = new List<Buff>(mold.buffs.GetSafeArrayDimension(0));
		}

		public ResearchLevel(ResearchLevelMold level) : this(level, level.type, level.subtype) {

			this.UpgradeCost = level.upgrade_cost;
			this.PowerGain = level.power;
			this.Reward = (Reward)level.reward;
			this.Cooldown = level.cooldown;
			
			CopyArrayToList(level.requirements, requirements);
			CopyArrayToList(level.costs, costs);
			CopyArrayToList(level.stats, stats);		
			CopyArrayToList(level.buffs, buffs);
		}
		
		public static explicit operator ResearchLevel(ResearchLevelMold mold) {
			if(mold == null) {
				return null;
			}
			
			return new ResearchLevel(mold);
		}

		public List<Cost> GetUpgradeCosts() {
			return costs;
		}
	
		public List<Requirement> GetUpgradeRequirements() {
			return requirements;
		}

		/// <summary>
		/// Returns the mold's upgrade_cost value, which is exposed here as the level's upgrade time
		/// cost.
		/// </summary>
		public int GetUpgradeTimeCost() {
			return UpgradeCost;
		}

		public Reward GetLevelReward() {
			return Reward;
		}

		public long GetPowerGain() {
			return PowerGain;
		}

		public List<Stat> GetStats() {
			return stats;
		}
		
		public List<Buff> GetBuffs() {
			return buffs;
		}
		
		public UpgradeType GetUpgradeType() {
			return UpgradeType.Research;
		}
	}
}
