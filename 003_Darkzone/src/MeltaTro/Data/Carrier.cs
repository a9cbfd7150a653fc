/*
 * Holds a carrier's runtime data, built from a CarrierMold. The levels list is filled with one
 * CarrierLevel per mold level, and Level is used as a zero-based index into it. Stats, attributes
 * and power are all read through GetLevelAt, which returns null outside the list. Callers then
 * either fall back to 0 or null, or, in CalculateAttribute, need a valid index. Carriers have no
 * timed upgrade, so the upgrade-timer members return fixed values. CarrierLevel carries the
 * per-level power, tier, attributes, requirements, costs, stats and destruction reward.
 */
using System.Collections.Generic;
using System;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class Carrier : GameData, IUpgradeable, IPowerContributor, IStatContainer, ILevelable, INameable
    {
        public List<CarrierLevel> levels;

        private CarrierMold mold;
        /// <summary>
        /// Starts with an empty levels list, so GetMaxLevel is -1 and every level lookup returns
        /// null until levels are added.
        /// </summary>
        public Carrier(string type, string subtype) 
            : base(type, subtype) {
            this.levels = new List<CarrierLevel>();
        }

        public Carrier(CarrierMold mold) 
            : this(mold.type, mold.subtype) {
            this.mold = mold;

            Name = mold.name;
            Id = mold.id;
            Level = mold.level;
            Race = (Race)mold.race;

            CopyArrayToList(mold.levels, this.levels);
        }

        public string Name { get; set; }
        public long Id { get; set; }
        public int Level { get; set; }
        public Race Race { get; set; }
        public CarrierMold Mold
        {
            get { return mold; }
            // Replacing the mold refreshes Name, Type, Subtype and the level list. Id, Level and
            // Race keep their previous values. Clearing before copying prevents the old levels
            // from staying in front of the new ones.
            set
            {
                this.mold = value;
                Name = value.name;
                base.Type = value.type;
                base.Subtype = value.subtype;
                levels.Clear();
                CopyArrayToList(value.levels, this.levels);
            }
        }


        /// <summary>
        /// Returns null for a null mold instead of throwing, so a cast of an absent mold can be
        /// null-checked.
        /// </summary>
        public static explicit operator Carrier(CarrierMold mold) {
            if (mold == null) {
                return null;
            } else {
                return new Carrier(mold);
            }
        }

        /// <summary>
        /// Requires Level to index an existing entry. Otherwise GetCurrentLevel returns null and
        /// the method call on it throws. A missing attribute on a valid level returns 0.
        /// </summary>
        public int CalculateAttribute(string attributeSubtype) {
            CarrierLevel level = (CarrierLevel) GetCurrentLevel();
            return level.GetAttributeValue(attributeSubtype);
        }

        public int GetLevel() {
            return Level;
        }

        public void SetLevel(int level) {
            Level = level;
        }

        /// <summary>
        /// Levels are zero-based: five levels give a maximum of 4, and an empty list gives -1.
        /// </summary>
        public int GetMaxLevel() {
            return levels.Count-1;
        }

        public ILevel GetLevelAt(int index) {
            if (index < 0 || index >= levels.Count) {
                return null;
            }

            return levels[index];
        }

        public ILevel GetCurrentLevel() {
            return GetLevelAt(Level);
        }

        /// <summary>
        /// Returns null when Level is already the last index, which is how "no next level" shows
        /// up.
        /// </summary>
        public ILevel GetNextLevel() {
            return GetLevelAt(Level + 1);
        }

        /// <summary>
        /// Increments with no bounds check. The event fires after the increment, so listeners
        /// already see the new Level.
        /// </summary>
        public void LevelUp() {
            ++Level;
            PlayerEvents.FireCarrierEvent(new CarrierEventArgs(this, CarrierEventType.UpgradeCompleted));
        }

        /// <summary>
        /// Carriers use no upgrade timer, so this group of members reports no upgrade in progress,
        /// zero time remaining and no timer, and ignores any timer passed in.
        /// </summary>
        public bool IsUpgrading() {
            return false;
        }

        public long GetUpgradeTimeRemaining() {
            return 0;
        }

        public UpgradeTimer GetUpgradeTimer() {
            return null;
        }

        public void SetUpgradeTimer(UpgradeTimer timer) { }

        public UpgradeType GetUpgradeType() {
            return UpgradeType.Carrier;
        }

        public CarrierType GetCarrierType() {
            return EnumUtils.GetCarrierType(subtype);
        }

        /// <summary>
        /// Returns null both when Level is out of range and when the level has no stat of that
        /// subtype.
        /// </summary>
        public Stat GetStat(string subtype) {
            ILevel level = GetCurrentLevel();
            return level == null ? null : level.GetStats().Get(subtype);
        }

        public void GrantReward(IUpgradeLevel upgradeLevel) {}

        public string GetName() {
            return Name;
        }

        public override string ToString() {
            return string.Format("Carrier [Name:{0}, Id:{1}, Level:{2}, Subtype:{3}]", Name, Id, Level, subtype);
        }

        /// <summary>
        /// Gives 0 power when Level falls outside the levels list.
        /// </summary>
        public long GetCurrentPower() {
            CarrierLevel level = (CarrierLevel)GetLevelAt(Level);
            return level == null ? 0 : level.Power;
        }
    }

	/// <summary>
	/// One carrier level, built from a CarrierLevelMold. All four lists start empty, so the getters
	/// never return null lists.
	/// </summary>
	[Serializable]
	public class CarrierLevel : GameData, IUpgradeLevel
	{
        public long Power { get; set; }
        public int Tier { get; set; }
        public List<Attribute> attributes;
        public List< Requirement> requirements;
        public List<Cost> costs;
        public List<Stat> stats;

        public Reward destructionReward;

		public CarrierLevel(string type, string subtype) 
            : base(type, subtype) {
            this.attributes = new List<Attribute>();
            this.requirements = new List< Requirement>();
            this.costs = new List<Cost>();
            this.stats = new List<Stat>();
		}

        public CarrierLevel(CarrierLevelMold mold) 
            : this(mold.type, mold.subtype) {
            Power = mold.power;
            this.Tier = mold.tier;
            // The reward comes from an explicit conversion of the mold's destruction_reward.
            this.destructionReward = (Reward)mold.destruction_reward;

            CopyArrayToList(mold.attributes, this.attributes);
            CopyArrayToList(mold.requirements, this.requirements);
            CopyArrayToList(mold.costs, this.costs);
            CopyArrayToList(mold.stats, this.stats);
        }

        public static explicit operator CarrierLevel(CarrierLevelMold mold) {
            if (mold == null) {
                return null;
            } else {
                return new CarrierLevel(mold);
            }
        }

        /// <summary>
        /// Looks the attribute up by subtype and returns 0 when it is absent.
        /// </summary>
        public int GetAttributeValue(string attributeSubtype) {
            Attribute attribute = attributes.Get(attributeSubtype);
            return attribute == null ? 0 : attribute.Value;
        }

        public long GetPowerGain() {
            return 0;
        }

        public Reward GetLevelReward() {
            return null;
        }

        public List<Stat> GetStats() {
            return stats;
        }

        public List<Cost> GetUpgradeCosts() {
            return costs;
        }

        public List< Requirement> GetUpgradeRequirements() {
            return requirements;
        }

        public int GetUpgradeTimeCost() {
            return 0;
        }

        public UpgradeType GetUpgradeType() {
            return UpgradeType.Carrier;
        }

        /// <summary>
        /// The premium price is derived from this level's cost list rather than stored.
        /// </summary>
        public long GetPremiumCosts() {
            return UpgradeUtils.GetPremiumCurrencyCosts(costs);
        }

        /// <summary>
        /// Fails when the player has no home city. Otherwise the result is whatever
        /// UnitUtils.ValidateRequirements reports for this level's requirements against that city.
        /// </summary>
        public bool HasRequirements(Player player)
        {
            City home = player.GetHome();
            if (home == null)
            {
                return false;
            }
            if (!UnitUtils.ValidateRequirements(player, home, requirements))
            {
                return false;
            }
            return true;
        }

    }
}
