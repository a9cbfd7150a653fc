/*
 * Models one hero: its XP, a cached level, a table of HeroLevel entries indexed by level number,
 * and its skills, stats, equipped items and slots. The mold constructor copies the server data and
 * then derives the level from XP without firing any events. SetXp and AdjustXp recompute the
 * level. When the level rises, they invoke the caller's callback and fire a LevelUp event through
 * PlayerController. Skill points, stats, power and revive time are all read from the HeroLevel
 * entry at the current level. Two heroes are equal only when their type, subtype and unique id all
 * match.
 */
namespace Darkzone.Game.Data
{
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientFramework.Time;
    using BelsaNex.ClientUnity.Data;
    using BelsaNex.ClientUnity.Data.Interfaces;
    using BelsaNex.ClientUnity.Data.Prerequisite;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class Hero : GameData, IStatContainer, ILevelable, INameable, IPowerContributor
    {
        public static readonly string DefaultHeroSubtype = "general";
        public static readonly long HeroCaptureTime = 172800L;
        public static readonly int HeroCaptureLevel = 20;
        private List<HeroSkill> skills;
        private List<Stat> stats;
        /// <summary>
        /// Entry i describes level i, and its XpRequired is the threshold for reaching that level,
        /// so level 0 is the first entry.
        /// </summary>
        private List<HeroLevel> levels;
        public List<Item> equipped;
        public List<Slot> slots;
        private long xp;
        /// <summary>
        /// The level is cached. Only UpdateLevel, SetXpWithoutLevelUp and SetLevel change it, so
        /// after SetLevel it can disagree with what xp implies.
        /// </summary>
        private int level;

        public Hero(string type, string subtype) : base(type, subtype)
        {
            this.skills = new List<HeroSkill>();
            this.stats = new List<Stat>();
            this.levels = new List<HeroLevel>();
            this.equipped = new List<Item>();
            this.slots = new List<Slot>();
            // The id object starts without an id. Only the mold constructor sets one, and only
            // when hasUid is true.
            this.UniqueIdObject = new global::BelsaNex.ClientUnity.Data.Prerequisite.UniqueIdObject();
        }

        public Hero(Darkzone.Game.Data.Json.HeroMold heroData) : this(heroData.type, heroData.subtype)
        {
            if (heroData.hasUid)
            {
                this.UniqueIdObject.SetUniqueId(heroData.uid);
            }
            this.OwnerUniqueId = heroData.ownerUid;
            this.Name = heroData.name;
            this.Icon = heroData.icon;
            this.xp = heroData.xp;
            this.ReturnTime = heroData.return_ts;
            this.NetworkOwnerName = heroData._owner_name;
            this.NetworkOwnerIcon = heroData._owner_icon;
            this.NetworkOwnerAllianceUID = heroData._alliance;
            this.NetworkOwnerAllianceTag = heroData._alliance_tag;
            GameData.CopyArrayToList<HeroSkillMold, HeroSkill>(heroData.skills, this.skills);
            GameData.CopyArrayToList<StatMold, Stat>(heroData.stats, this.stats);
            // The levels must be copied before UpdateLevel runs below, because CalculateLevel
            // reads them.
            GameData.CopyArrayToList<HeroLevelMold, HeroLevel>(heroData.levels, this.levels);
            GameData.CopyArrayToList<ItemMold, Item>(heroData.equipped, this.equipped);
            GameData.CopyArrayToList<SlotMold, Slot>(heroData.slots, this.slots);
            // Passing onInit as true sets the starting level without firing a level-up callback or
            // event.
            this.UpdateLevel(true, null);
        }

        /// <summary>
        /// The stat's value is added as a fraction of xp and rounded down. For example, xp 1000
        /// with a modifier of 0.25 gives 1000 + 250 = 1250. When the player has no such stat, xp is
        /// returned unchanged.
        /// </summary>
        public static long ApplyXpModifier(Player player, long xp)
        {
            Stat stat = player.CalculateStat("hero_xp_modifier");
            if (stat != null)
            {
                float modifier = stat.CalculateValue();
                xp += (long) Math.Floor((double) (((float) xp) * modifier));
            }
            return xp;
        }

        /// <summary>
        /// Sets the level straight from the XP table without calling a callback or firing an event.
        /// </summary>
        public void SetXpWithoutLevelUp(long xp)
        {
            this.xp = xp;
            int newLevel = this.CalculateLevel();
            this.level = newLevel;
        }

        /// <summary>
        /// An event fires only for a rise outside of init, and a drop is applied silently. The
        /// field is assigned last, so the callback and any event handlers still see the old level
        /// through GetLevel.
        /// </summary>
        protected void UpdateLevel(bool onInit, Action<Hero, int, int> onLevelUpCallback)
        {
            int newLevel = this.CalculateLevel();
            if (!onInit && (newLevel > this.level))
            {
                if (onLevelUpCallback != null)
                {
                    onLevelUpCallback(this, this.level, newLevel);
                }
                PlayerController.FireHeroEvent(new HeroEventArgs(this, HeroEventArgs.HeroEventType.LevelUp));
            }
            this.level = newLevel;
        }

        public void LevelUp()
        {
        }

        public HeroAvatarType GetAvatar() => 
            ((HeroAvatarType) this.Icon);

        public List<HeroSkill> GetSkills() => 
            this.skills;

        public void SetLevel(int level)
        {
            this.level = level;
        }

        public int GetLevel() => 
            this.level;

        /// <summary>
        /// An empty level table gives -1.
        /// </summary>
        public int GetMaxLevel() => 
            (this.levels.Count - 1);

        public Darkzone.Game.Data.ILevel GetCurrentLevel() => 
            this.GetLevelAt(this.level);

        public Darkzone.Game.Data.ILevel GetNextLevel() => 
            this.GetLevelAt(this.level + 1);

        /// <summary>
        /// Out-of-range levels give null. For example, GetNextLevel returns null at the top level.
        /// </summary>
        public Darkzone.Game.Data.ILevel GetLevelAt(int level) => 
            (((level >= 0) && (level < this.levels.Count)) ? this.levels[level] : null);

        /// <summary>
        /// The current level's SkillPoints is treated as the total granted, and the skill levels
        /// are what has been spent. For example, a total of 5 with skills at levels 2 and 4 gives
        /// -1, which is clamped to 0 with a warning.
        /// </summary>
        public int GetAvailableSkillPoints()
        {
            int availableSkillPoints = this.GetTotalSkillPoints() - this.CalculateSkillPointsSpent();
            if (availableSkillPoints < 0)
            {
                availableSkillPoints = 0;
                LogUtils.LogWarning("Spent more skill points than there are.");
            }
            return availableSkillPoints;
        }

        public int CalculateSkillPointsSpent()
        {
            int spent = 0;
            for (int i = 0; i < this.skills.Count; i++)
            {
                HeroSkill skill = this.skills[i];
                spent += skill.Level;
            }
            return spent;
        }

        public int GetTotalSkillPoints()
        {
            HeroLevel currentLevel = (HeroLevel) this.GetCurrentLevel();
            return ((currentLevel == null) ? 0 : currentLevel.SkillPoints);
        }

        /// <summary>
        /// Returns the highest index whose XpRequired is at most xp. Every entry is scanned, so the
        /// order of thresholds does not matter. For example, thresholds [0, 100, 300] with xp 150
        /// give 1. With no qualifying entry, or no entries at all, the result is 0.
        /// </summary>
        public int CalculateLevel()
        {
            int index = 0;
            for (int i = 0; i < this.levels.Count; i++)
            {
                HeroLevel level = this.levels.ElementAt<HeroLevel>(i);
                if ((this.xp >= level.XpRequired) && (index < i))
                {
                    index = i;
                }
            }
            return index;
        }

        public long GetXpCurrent() => 
            this.GetLevelXp(this.level);

        public long GetXpNext() => 
            this.GetLevelXp(this.level + 1);

        /// <summary>
        /// At the top level, GetXpNext logs a warning and yields 0, so the result here is 0 minus
        /// xp.
        /// </summary>
        public long GetXpRemaining() => 
            (this.GetXpNext() - this.xp);

        public long GetLevelXp(int level)
        {
            HeroLevel levelAt = (HeroLevel) this.GetLevelAt(level);
            if (levelAt == null)
            {
                LogUtils.LogWarning("Hero level was null for level: " + level);
                return 0L;
            }
            return levelAt.XpRequired;
        }

        /// <summary>
        /// Reads from the current level's stat list, not from this hero's own stats list.
        /// </summary>
        public Stat GetStat(string subtype)
        {
            HeroLevel currentLevel = (HeroLevel) this.GetCurrentLevel();
            return currentLevel.GetStat(subtype);
        }

        public List<Stat> GetStats() => 
            this.stats;

        public string GetName() => 
            this.Name;

        /// <summary>
        /// Power comes from the current level's Power, or 0 when the level index lies outside the
        /// table.
        /// </summary>
        public long GetCurrentPower()
        {
            Darkzone.Game.Data.ILevel currentLevel = this.GetCurrentLevel();
            return ((currentLevel != null) ? currentLevel.GetPowerGain() : 0L);
        }

        /// <summary>
        /// A ReturnTime of 0 or less means the hero is not away. Otherwise the hero is away until
        /// the server time in seconds reaches ReturnTime.
        /// </summary>
        public bool IsAway() => 
            ((this.ReturnTime > 0L) && (TimerManager.GetServerTimeSeconds() < this.ReturnTime));

        /// <summary>
        /// Both heroes need a unique id, so a hero without one is equal only to itself by
        /// reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            Hero hero = obj as Hero;
            if (hero == null)
            {
                return false;
            }
            return (hero.Type.Equals(this.type) && (hero.Subtype.Equals(this.subtype) && (this.UniqueIdObject.HasUniqueId() && (hero.UniqueIdObject.HasUniqueId() && (this.UniqueIdObject.GetUniqueId() == hero.UniqueIdObject.GetUniqueId())))));
        }

        /// <summary>
        /// Combines type, subtype and the unique id (or -1 when there is none) with a multiplier of
        /// 31. Setting the id later changes the hash, so set it before using the hero as a key.
        /// </summary>
        public override int GetHashCode()
        {
            int prime = 0x1f;
            int hash = 1;
            hash = (prime * hash) + ((this.type != null) ? this.type.GetHashCode() : 0);
            hash = (prime * hash) + ((this.subtype != null) ? this.subtype.GetHashCode() : 0);
            return ((prime * hash) + (this.UniqueIdObject.HasUniqueId() ? this.UniqueIdObject.GetUniqueId().GetHashCode() : -1));
        }

        public long CalculateReviveSeconds() => 
            ((HeroLevel) this.GetCurrentLevel()).ReviveTimeSeconds;

        /// <summary>
        /// A negative delta lowers XP, and any resulting level drop is applied silently.
        /// </summary>
        public void AdjustXp(long xpValue, Action<Hero, int, int> onLevelUpCallback)
        {
            this.SetXp(this.xp + xpValue, onLevelUpCallback);
        }

        /// <summary>
        /// Goes through UpdateLevel with onInit false, so a level rise triggers the callback and
        /// the LevelUp event.
        /// </summary>
        public void SetXp(long xpValue, Action<Hero, int, int> onLevelUpCallback)
        {
            this.xp = xpValue;
            this.UpdateLevel(false, onLevelUpCallback);
        }

        public global::BelsaNex.ClientUnity.Data.Prerequisite.UniqueIdObject UniqueIdObject { get; set; }

        public long OwnerUniqueId { get; set; }

        public string Name { get; set; }

        public int Icon { get; set; }

        public long ReturnTime { get; set; }

        public Structure Structure { get; set; }

        public long Xp =>
            this.xp;

        public int Level =>
            this.level;

        public string NetworkOwnerName { get; set; }

        public int NetworkOwnerIcon { get; set; }

        public long NetworkOwnerAllianceUID { get; set; }

        public string NetworkOwnerAllianceTag { get; set; }
    }
}
