/*
 * Holds the data for one hero level, loaded from a HeroLevelMold. That data is the xp needed to
 * reach the level, skill points for each category, power, revive time, reward, attributes and
 * stats. Hero keeps these entries in a list indexed by level number and reads its current entry
 * for attribute totals, skill-point budgets and power. Attribute getters look an attribute up by
 * subtype and return 0 when the level has none.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace MeltaTro.Data
{ 
    public class HeroLevel : GameData, ILevel
    {
        public long XpRequired { get; set; }
        public int SkillPoints { get; set; }
        public int MonsterSkillPoints { get; set; }
        public int Tier { get; set; }
        public long Power { get; set; }
        public Reward Reward { get; set; }
        public int ReviveTimeSeconds { get; set; }

        protected List<Attribute> attributes;
        protected List<Stat> stats;

        /// <summary>
        /// The lists get their capacity from the mold arrays. This constructor leaves them empty,
        /// and the one-argument constructor fills them.
        /// </summary>
        public HeroLevel(HeroLevelMold mold, string type, string subtype) : base(type, subtype)
        {
            attributes = new List<Attribute>(CommonCollectionExtensions.GetSafeArrayDimension(mold.attributes));
            stats = new List<Stat>(CommonCollectionExtensions.GetSafeArrayDimension(mold.stats));
        }

        public HeroLevel(HeroLevelMold levelData) : this(levelData, levelData.type, levelData.subtype)
        {
            XpRequired = levelData.xp_required;
            SkillPoints = levelData.skill_points;
            MonsterSkillPoints = levelData.monster_skill_points;
            Tier = levelData.tier;
            Power = levelData.power;
            ReviveTimeSeconds = levelData.revive_seconds;

            // Uses Reward's explicit conversion on the mold's reward.
            Reward = (Reward)levelData.reward;

            CopyArrayToList(levelData.attributes, attributes);
            CopyArrayToList(levelData.stats, stats);
        }

        public static explicit operator HeroLevel(HeroLevelMold mold)
        {
            if (mold == null) { return null; }

            return new HeroLevel(mold);
        }

        /// <summary>
        /// Backs Hero.CalculateAttribute. For example, a level with no "load" attribute yields 0,
        /// so the hero's load then comes only from items, scaled by the modifier.
        /// </summary>
        public int GetAttributeValue(string attributeSubtype)
        {
            Attribute attribute = attributes.Get(attributeSubtype);
            return (attribute != null) ? attribute.Value : 0;
        }

        public int GetAttack()
        {
            Attribute attribute = attributes.Get("attack");
            return (attribute != null) ? attribute.Value : 0;
        }

        public int GetDefense()
        {
            Attribute attribute = attributes.Get("defense");
            return (attribute != null) ? attribute.Value : 0;
        }

        public int GetHealth()
        {
            Attribute attribute = attributes.Get("health");
            return (attribute != null) ? attribute.Value : 0;
        }

        public int GetSpeed()
        {
            Attribute attribute = attributes.Get("speed");
            return (attribute != null) ? attribute.Value : 0;
        }

        public int GetLoad()
        {
            Attribute attribute = attributes.Get("load");
            return (attribute != null) ? attribute.Value : 0;
        }

        public int GetMonsterAttack()
        {
            Attribute attribute = attributes.Get("monster_attack");
            return (attribute != null) ? attribute.Value : 0;
        }

        public Stat GetStat(string subtype)
        {
            return stats.Get(subtype);
        }

        /// <summary>
        /// Hero reports this Power as its current power.
        /// </summary>
        public long GetPowerGain()
        {
            return Power;
        }

        public Reward GetLevelReward()
        {
            return Reward;
        }

        public List<Stat> GetStats()
        {
            return stats;
        }
    }
}
