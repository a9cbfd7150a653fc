/*
 * One row of a hero's level table, read from a HeroLevelMold. It holds the XP threshold, the total
 * skill points at that level, power, attack, defense, health, speed, load, revive time, a reward
 * and a list of stats. Hero indexes a list of these rows by level number and reads XpRequired,
 * SkillPoints, Power and ReviveTimeSeconds from the current row.
 */
namespace Darkzone.Game.Data
{
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientUnity.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class HeroLevel : GameData, ILevel
    {
        protected List<Stat> stats;

        /// <summary>
        /// This constructor only sizes the stats list from the mold's stats array length. The
        /// single-argument constructor then copies the values.
        /// </summary>
        public HeroLevel(HeroLevelMold mold, string type, string subtype) : base(type, subtype)
        {
            this.stats = new List<Stat>(mold.stats.GetSafeArrayDimension(0));
        }

        public HeroLevel(HeroLevelMold levelData) : this(levelData, levelData.type, levelData.subtype)
        {
            this.XpRequired = levelData.xp_required;
            this.SkillPoints = levelData.skill_points;
            this.Power = levelData.power;
            this.Attack = levelData.attack;
            this.Defense = levelData.defense;
            this.Health = levelData.health;
            this.Speed = levelData.speed;
            this.Load = levelData.load;
            this.ReviveTimeSeconds = levelData.revive_seconds;
            this.Reward = (Reward) levelData.reward;
            GameData.CopyArrayToList<StatMold, Stat>(levelData.stats, this.stats);
        }

        /// <summary>
        /// Looks up a stat in this level's list by subtype.
        /// </summary>
        public Stat GetStat(string subtype) => 
            this.stats.Get<Stat>(subtype);

        /// <summary>
        /// Hero uses this value as its whole current power.
        /// </summary>
        public long GetPowerGain() => 
            this.Power;

        public Reward GetLevelReward() => 
            this.Reward;

        public List<Stat> GetStats() => 
            this.stats;

        public long XpRequired { get; set; }

        public int SkillPoints { get; set; }

        public long Power { get; set; }

        public Reward Reward { get; set; }

        public int Attack { get; set; }

        public int Defense { get; set; }

        public int Health { get; set; }

        public int Speed { get; set; }

        public int Load { get; set; }

        public int ReviveTimeSeconds { get; set; }
    }
}
