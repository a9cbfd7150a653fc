/*
 * One carrier level read from a CarrierLevelMold: its power plus the requirement, cost and stat
 * lists, exposed through the upgrade-level interface. Power gain, level reward and upgrade time
 * are fixed at zero or null.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
	public class CarrierLevel : GameData, IUpgradeLevel
	{
        public long Power { get; set; }										

        public List<Requirement> requirements;			
		public List<Cost> costs;						
		public List<Stat> stats;						
		/// <summary>
		/// The lists are created here so that the mold constructor can fill them, and so that a
		/// level built from type and subtype alone has empty lists rather than null.
		/// </summary>
		public CarrierLevel(string type, string subtype) : base(type, subtype)
		{
            requirements = new List<Requirement>();
            costs = new List<Cost>();
			stats = new List<Stat>();
		}

		public CarrierLevel(CarrierLevelMold mold) : this(mold.type, mold.subtype)
		{
			Power = mold.power;
            
            CopyArrayToList(mold.requirements, requirements);
            CopyArrayToList(mold.costs, costs);
			CopyArrayToList(mold.stats, stats);
		}

		public long GetPowerGain()
		{
			return 0;
		}

		public Reward GetLevelReward()
		{
			return null;
		}

		public List<Stat> GetStats()
		{
			return stats;
		}

		public List<Cost> GetUpgradeCosts()
		{
			return costs;
		}

		public List<Requirement> GetUpgradeRequirements()
		{
			return requirements;
		}

		public int GetUpgradeTimeCost()
		{
			// Have to provide it, but carriers have no time component to unlocking
			return 0; 
		}		
		
		public UpgradeType GetUpgradeType()
		{
			return UpgradeType.Carrier;
		}

		/// <summary>
		/// The premium cost is derived from the costs list by UpgradeUtils, called with false.
		/// </summary>
		public long GetPremiumCosts()
		{
			return UpgradeUtils.GetPremiumCurrencyCosts(costs, false);
		}
		
		/// <summary>
		/// A player with no home city fails before any requirement is examined. Otherwise the
		/// result is whatever UnitUtils.ValidateRequirements reports for that city.
		/// </summary>
		public bool HasRequirements(Player player)
		{
			City city = player.GetHome();
			if (city == null)
                return false;
            if (!UnitUtils.ValidateRequirements(player, city, requirements))
                return false;
            return true;
		}
	}
}
