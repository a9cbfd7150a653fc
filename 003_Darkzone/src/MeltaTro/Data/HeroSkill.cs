/*
 * Represents one hero skill: its category, name, current level and a table of HeroSkillLevel
 * entries indexed by level number. Hero groups skills by category subtype and sums their Level to
 * get skill points spent. LevelUp raises the level, reports the spent point through PlayerEvents
 * and then raises LevelUpEvent through the message queue.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using System;
using System.Collections.Generic;

namespace MeltaTro.Data
{ 
    public class HeroSkill : GameData, ILevelable, IStatContainer
    {
        public HeroSkillCategory Category { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public List<HeroSkillLevel> Levels { get { return levels; } }

        private List<HeroSkillLevel> levels;
        
        public event EventHandler LevelUpEvent;

        public HeroSkill(string type, string subtype) : base(type, subtype)
        {
            levels = new List<HeroSkillLevel>();
        }

        public HeroSkill(HeroSkillMold mold) : this(mold.type, mold.subtype)
        {
            Category = (HeroSkillCategory)mold.category;
            Name = mold.name;
            Level = mold.level;

            CopyArrayToList(mold.levels, levels);
        }

        public static explicit operator HeroSkill(HeroSkillMold mold)
        {
            if (mold == null) { return null; }

            return new HeroSkill(mold);
        }

        public void SetLevel(int level)
        {
            Level = level;
        }

        public int GetLevel()
        {
            return Level;
        }

        /// <summary>
        /// Levels are zero-based, so three entries give a maximum of 2, and an empty table gives
        /// -1.
        /// </summary>
        public int GetMaxLevel()
        {
            return levels.Count - 1;
        }

        public ILevel GetCurrentLevel()
        {
            return GetLevelAt(Level);
        }

        public ILevel GetNextLevel()
        {
            return GetLevelAt(Level + 1);
        }

        public ILevel GetLevelAt(int level)
        {
            if (level < 0 || level >= levels.Count) { return null; }
            return levels[level];
        }

        /// <summary>
        /// The count is added as given, so LevelUp(2) from level 1 makes 3. The player event fires
        /// before LevelUpEvent's subscribers are invoked.
        /// </summary>
        public void LevelUp(int levels)
        {
            Level += levels;

            PlayerEvents.FireHeroSkillEvent(new HeroSkillEventArgs(this, HeroSkillEventType.HeroSkillPointSpent));
            MessageQueue.Invoke(LevelUpEvent, this);
        }

        public void LevelUp()
        {
            LevelUp(1);
        }

        /// <summary>
        /// Reads the entry at the current Level, so the returned stat changes as the skill levels
        /// up.
        /// </summary>
        public Stat GetStat(string subtype)
        {
            HeroSkillLevel level = (HeroSkillLevel)GetCurrentLevel();
            return level.GetStat(subtype);
        }
    }
}
