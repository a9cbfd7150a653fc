/*
 * Holds one level of a hero skill, loaded from a HeroSkillLevelMold: the requirements to upgrade
 * to it and the stats it grants. It meets the ILevel contract with no power gain and no reward.
 * Stats are looked up by subtype.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace MeltaTro.Data
{ 
    public class HeroSkillLevel : GameData, ILevel
    {
        public  List< Requirement > requirements;
        public List<Stat> stats;

        /// <summary>
        /// The lists get their capacity from the mold arrays here; the one-argument constructor
        /// copies the elements in.
        /// </summary>
        public HeroSkillLevel(HeroSkillLevelMold mold, string type, string subtype) : base(type, subtype)
        {
            requirements = new List< Requirement >(CommonCollectionExtensions.GetSafeArrayDimension(mold.requirements));
            stats = new List<Stat>(CommonCollectionExtensions.GetSafeArrayDimension(mold.stats));
        }

        public HeroSkillLevel(HeroSkillLevelMold mold) : this(mold, mold.type, mold.subtype)
        {
            CopyArrayToList(mold.requirements, requirements);
            CopyArrayToList(mold.stats, stats);
        }

        public static explicit operator HeroSkillLevel(HeroSkillLevelMold mold)
        {
            if (mold == null) { return null; }

            return new HeroSkillLevel(mold);
        }

        public  List< Requirement > GetUpgradeRequirements()
        {
            return requirements;
        }

        /// <summary>
        /// Skills add nothing to power, so this always returns 0.
        /// </summary>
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

        public Stat GetStat(string subtype)
        {
            return stats.Get(subtype);
        }
    }
}
