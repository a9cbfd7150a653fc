/*
 * Holds one hero's state, built from a HeroMold: owner, energy, experience, level, skills and
 * equipped items. It answers stat, skill-point and level questions from a table of HeroLevel
 * entries indexed by level number. Experience drives the level: CalculateLevel picks the highest
 * index whose XpRequired the xp meets. SetXp and AdjustXp change xp and then call UpdateLevel,
 * which reports a level-up only when the level rises; construction and SetXpWithoutLevelUp set the
 * level silently. Attribute getters add each equipped item's current-level value to the hero
 * level's value. Energy limits and regeneration rates come from stats computed by the current
 * Player.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Resource;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeltaTro.Data
{
    public class Hero : GameData, IStatContainer, ILevelable, INameable, IPowerContributor
    {
        public static readonly string DefaultHeroSubtype = "general";
        public static readonly long HeroCaptureTime = 172800; // 2 days.
        public static readonly int HeroCaptureLevel = 20;

        /// <summary>
        /// Equals, GetHashCode and HeroCache compare heroes by this id, and only when it is set.
        /// </summary>
        public UniqueIdObject UniqueIdObject { get; set; }
        public long OwnerUniqueId { get; set; }
        public string Name { get; set; }
        public int Icon { get; set; }
        /// <summary>
        /// Server time in seconds until which the hero is away; IsCapturedOrDead always gives false
        /// when this is 0.
        /// </summary>
        public long ReturnTime { get; set; }
        public Structure Structure { get; set; }
        /// <summary>
        /// RegenerateEnergy keeps this at or below the player's hero_max_energy stat.
        /// </summary>
        public int Energy { get; set; }

        private List<HeroSkill> skills;
        private List<Stat> stats;
        /// <summary>
        /// Indexed by level number: levels[0] is level 0, and GetLevelAt returns null outside the
        /// list.
        /// </summary>
        private List<HeroLevel> levels;
        /// <summary>
        /// The attack, defense, health, speed, load and monster-attack getters and
        /// CalculateAttribute add these items' values on top of the level's values.
        /// </summary>
        public List<Item> equipped;
        public List<Slot> slots;
        private long xp;
        public long Xp
        {
            get { return xp; }
        }
        /// <summary>
        /// Kept in step with xp through CalculateLevel, except that SetLevel writes it directly.
        /// </summary>
        private int level;
        public int Level
        {
            get { return level; }
        }

        public string NetworkOwnerName { get; set; }
        public int NetworkOwnerIcon { get; set; }
        public long NetworkOwnerAllianceUID { get; set; }
        public string NetworkOwnerAllianceTag { get; set; }

        public Hero(string type, string subtype) : base(type, subtype)
        {
            skills = new List<HeroSkill>();
            stats = new List<Stat>();
            levels = new List<HeroLevel>();
            equipped = new List<Item>();
            slots = new List<Slot>();
            UniqueIdObject = new UniqueIdObject();
        }

        /// <summary>
        /// Copies the mold's fields and arrays, then derives the level from xp with onInit true, so
        /// no level-up event fires while loading.
        /// </summary>
        public Hero(HeroMold heroData) : this(heroData.type, heroData.subtype)
        {
            if (heroData.hasUid)
            {
                UniqueIdObject.SetUniqueId(heroData.uid);
            }

            OwnerUniqueId = heroData.ownerUid;

            Name = heroData.name;
            Icon = heroData.icon;
            xp = heroData.xp;
            ReturnTime = heroData.return_ts;
            Energy = heroData.energy;

            NetworkOwnerName = heroData._owner_name;
            NetworkOwnerIcon = heroData._owner_icon;
            NetworkOwnerAllianceUID = heroData._alliance;
            NetworkOwnerAllianceTag = heroData._alliance_tag;

            CopyArrayToList(heroData.skills, skills);
            CopyArrayToList(heroData.stats, stats);
            CopyArrayToList(heroData.levels, levels);
            CopyArrayToList(heroData.equipped, equipped);
            CopyArrayToList(heroData.slots, slots);

            UpdateLevel(true, null);
        }

        /// <summary>
        /// A null mold converts to null rather than throwing.
        /// </summary>
        public static explicit operator Hero(HeroMold mold)
        {
            if (mold == null) { return null; }

            return new Hero(mold);
        }

        /// <summary>
        /// The result is (level attribute + sum of item attributes) × modifier, rounded to 5
        /// decimals. The modifier starts at 1 and gains bonuses only for heroes the current player
        /// owns: a global hero_&lt;subtype&gt;_modifier stat, plus city or march combat and unit
        /// modifiers for every subtype except speed. Example: attack 100, items 20, global 0.1 and
        /// city 0.05 + 0.05 give 120 × 1.2 = 144.
        /// </summary>
        public double CalculateAttribute(GameData parent, string attributeSubtype)
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            double modifier = 1.0;

            Player player = Player.GetCurrentPlayer();
            if (OwnerUniqueId == player.UniqueId)
            {
                // Retrieve global multipliers.
                modifier += player.GetStatValue("hero_" + attributeSubtype + "_modifier");

                // Retrieve local multipliers.
                if (parent is City)
                {
                    City city = (City)parent;
                    modifier += (attributeSubtype == "speed") ? 0 : city.GetCombatStatModifier() + city.GetUnitStatModifier(attributeSubtype);
                }
                else if (parent is March)
                {
                    March march = (March)parent;
                    modifier += (attributeSubtype == "speed") ? 0 : march.GetCombatStatModifier() + march.GetUnitStatModifier(attributeSubtype);
                }
            }

            // Calculate equipped item value
            int itemBonus = 0;
            foreach (Item item in equipped)
            {
                itemBonus += item.CalculateAttribute(attributeSubtype, true);
            }

            return Math.Round((level.GetAttributeValue(attributeSubtype) + itemBonus) * modifier, 5);
        }

        /// <summary>
        /// Adds floor(xp × hero_xp_modifier) to xp, so 1000 xp with a modifier of 0.25 gives 1250.
        /// Without the stat, xp is returned unchanged.
        /// </summary>
        public static long ApplyXpModifier(Player player, long xp)
        {
            Stat xpModifierStat = player.CalculateStat("hero_xp_modifier");
            if (xpModifierStat != null)
            {
                double value = xpModifierStat.CalculateValue();
                xp += (long)Math.Floor(xp * value);
            }

            return xp;
        }

        /// <summary>
        /// Sets xp and the matching level with no callback or event, unlike SetXp.
        /// </summary>
        public void SetXpWithoutLevelUp(long xp)
        {
            this.xp = xp;
            int advancedLevel = CalculateLevel();
            level = advancedLevel;
        }

        /// <summary>
        /// Level-ups are reported only after construction and only when the level rises. The
        /// callback gets the old and new level before the LevelUp event fires. A drop in level is
        /// stored with no report.
        /// </summary>
        protected void UpdateLevel(bool onInit, Action<Hero, int, int> onLevelUpCallback)
        {
            int advancedLevel = CalculateLevel();
            if (!onInit && (advancedLevel > level))
            {
                if (onLevelUpCallback != null)
                {
                    onLevelUpCallback(this, level, advancedLevel);
                }

                PlayerEvents.FireHeroEvent(new HeroEventArgs(this, HeroEventArgs.HeroEventType.LevelUp));
            }
            level = advancedLevel;
        }

        public void LevelUp()
        {
        }

        public HeroAvatarType GetAvatar()
        {
            return (HeroAvatarType)Icon;
        }

        public List<HeroSkill> GetSkills()
        {
            return skills;
        }

        /// <summary>
        /// Maps each skill's category subtype to a category and compares it with the one requested.
        /// The returned list is new but holds the same skill objects.
        /// </summary>
        public List<HeroSkill> GetSkillsInCategory(HeroSkillCategoryType category)
        {
            List<HeroSkill> filtered = new List<HeroSkill>();
            foreach (HeroSkill skill in skills)
            {
                if (EnumUtils.GetHeroSkillCategoryTypeFromSubtype(skill.Category.Subtype) == category)
                {
                    filtered.Add(skill);
                }
            }

            return filtered;
        }

        public void SetLevel(int level)
        {
            this.level = level;
        }

        public int GetLevel()
        {
            return level;
        }

        /// <summary>
        /// Adds the current level of each equipped item to the hero level's base value; a missing
        /// hero or item level contributes 0. The defense, health, speed, load and monster-attack
        /// getters below work the same way.
        /// </summary>
        public int GetAttack()
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            int attack = (level != null) ? level.GetAttack() : 0;
            foreach (Item item in equipped)
            {
                ItemLevel currentItemLevel = item.GetCurrentLevel();
                attack += (currentItemLevel != null) ? currentItemLevel.GetAttack() : 0;
            }
            return attack;
        }

        public int GetDefense()
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            int defense = (level != null) ? level.GetDefense() : 0;
            foreach (Item item in equipped)
            {
                ItemLevel currentItemLevel = item.GetCurrentLevel();
                defense += (currentItemLevel != null) ? currentItemLevel.GetDefense() : 0;
            }
            return defense;
        }

        public int GetHealth()
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            int health = (level != null) ? level.GetHealth() : 0;
            foreach (Item item in equipped)
            {
                ItemLevel currentItemLevel = item.GetCurrentLevel();
                health += (currentItemLevel != null) ? currentItemLevel.GetHealth() : 0;
            }
            return health;
        }

        public int GetSpeed()
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            int speed = (level != null) ? level.GetSpeed() : 0;
            foreach (Item item in equipped)
            {
                ItemLevel currentItemLevel = item.GetCurrentLevel();
                speed += (currentItemLevel != null) ? currentItemLevel.GetSpeed() : 0;
            }
            return speed;
        }

        public int GetLoad()
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            int load = (level != null) ? level.GetLoad() : 0;
            foreach (Item item in equipped)
            {
                ItemLevel currentItemLevel = item.GetCurrentLevel();
                load += (currentItemLevel != null) ? currentItemLevel.GetLoad() : 0;
            }
            return load;
        }
     
        public int GetMonsterAttack()
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            int monsterAttack = (level != null) ? level.GetMonsterAttack() : 0;
            foreach (Item item in equipped)
            {
                ItemLevel currentItemLevel = item.GetCurrentLevel();
                monsterAttack += (currentItemLevel != null) ? currentItemLevel.GetMonsterAttack() : 0;
            }
            return monsterAttack;
        }

        /// <summary>
        /// Only the level's power gain counts; equipped items add nothing here.
        /// </summary>
        public long GetPower()
        {
            ILevel currentLevel = GetCurrentLevel();
            return (currentLevel != null) ? currentLevel.GetPowerGain() : 0;
        }

        public int GetEnergy()
        {
            return Energy;
        }

        /// <summary>
        /// Levels are zero-based, so a table of 31 entries gives a maximum of 30.
        /// </summary>
        public int GetMaxLevel()
        {
            return levels.Count - 1;
        }

        /// <summary>
        /// Reads the player's computed hero_max_energy stat, truncated to int.
        /// </summary>
        public int GetMaxEnergy()
        {
            Stat maxEnergyStat = Player.GetCurrentPlayer().CalculateStat("hero_max_energy");
            int maxEnergy = (int)maxEnergyStat.CalculateValue();
            return maxEnergy;
        }

        public ILevel GetCurrentLevel()
        {
            return GetLevelAt(level);
        }

        public ILevel GetNextLevel()
        {
            return GetLevelAt(level + 1);
        }

        public ILevel GetLevelAt(int level)
        {
            if (level < 0 || level >= levels.Count) { return null; }
            return levels[level];
        }

        /// <summary>
        /// Unknown categories return -1, here and in CalculateSkillPointsSpent.
        /// </summary>
        public int GetAvailableSkillPoints(HeroSkillCategoryType category)
        {
            switch (category)
            {
                case HeroSkillCategoryType.General:
                    return GetAvailableGeneralSkillPoints();
                case HeroSkillCategoryType.Invader:
                    return GetAvailableMonsterSkillPoints();
                default:
                    return -1;
            }
        }

        public int CalculateSkillPointsSpent(HeroSkillCategoryType category)
        {
            switch (category)
            {
                case HeroSkillCategoryType.General:
                    return CalculateGeneralSkillPointsSpent();
                case HeroSkillCategoryType.Invader:
                    return CalculateMonsterSkillPointsSpent();
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Total points come from the current level. If more are spent than the total, 0 is
        /// returned and a warning is logged. Example: a level granting 5 with skills holding 3
        /// leaves 2.
        /// </summary>
        public int GetAvailableGeneralSkillPoints()
        {
            int availableSkillPoints = GetTotalGeneralSkillPoints() - CalculateGeneralSkillPointsSpent();
            if (availableSkillPoints < 0)
            {
                availableSkillPoints = 0;
                LogUtils.LogWarning("Spent more skill points than there are.");
            }
            return availableSkillPoints;
        }

        /// <summary>
        /// Points spent are the summed Level of skills whose category subtype is "category1"; a
        /// skill at level 3 counts as 3.
        /// </summary>
        public int CalculateGeneralSkillPointsSpent()
        {
            int spentSkillPoints = 0;
            for (int i = 0; i < skills.Count; ++i)
            {
                HeroSkill skill = skills[i];
                if (skill.Category.Subtype.Equals("category1"))
                {
                    spentSkillPoints += skill.Level;
                }
            }
            return spentSkillPoints;
        }

        public int GetTotalGeneralSkillPoints()
        {
            HeroLevel heroLevel = (HeroLevel)GetCurrentLevel();
            if (heroLevel == null) { return 0; }
            return heroLevel.SkillPoints;
        }

        public int GetAvailableMonsterSkillPoints()
        {
            int availableMonsterSkillPoints = GetTotalMonsterSkillPoints() - CalculateMonsterSkillPointsSpent();
            if (availableMonsterSkillPoints < 0)
            {
                availableMonsterSkillPoints = 0;
                LogUtils.LogWarning("Spent more monster skill points than there are.");
            }
            return availableMonsterSkillPoints;
        }

        /// <summary>
        /// The same sum as the general count, but for category subtype "category2".
        /// </summary>
        public int CalculateMonsterSkillPointsSpent()
        {
            int spentMonsterSkillPoints = 0;
            for (int i = 0; i < skills.Count; ++i)
            {
                HeroSkill skill = skills[i];
                if (skill.Category.Subtype.Equals("category2"))
                {
                    spentMonsterSkillPoints += skill.Level;
                }
            }
            return spentMonsterSkillPoints;
        }

        public int GetTotalMonsterSkillPoints()
        {
            HeroLevel heroLevel = (HeroLevel)GetCurrentLevel();
            if (heroLevel == null) { return 0; }
            return heroLevel.MonsterSkillPoints;
        }

        /// <summary>
        /// Scans every entry and keeps the highest index whose XpRequired the xp meets, so the
        /// table need not be sorted. Example: requirements 0, 100 and 250 with 180 xp give level 1.
        /// When the xp is below every requirement the result is 0.
        /// </summary>
        public int CalculateLevel()
        {
            int advancedLevel = 0;
            for (int i = 0; i < levels.Count; ++i)
            {
                HeroLevel level = levels.ElementAt(i);
                if (xp >= level.XpRequired && advancedLevel < i)
                {
                    advancedLevel = i;
                }
            }
            return advancedLevel;
        }

        public long GetXpCurrent()
        {
            return GetLevelXp(level);
        }

        public long GetXpNext()
        {
            return GetLevelXp(level + 1);
        }

        /// <summary>
        /// At the top level GetXpNext logs a warning and yields 0, so the result is then -xp.
        /// </summary>
        public long GetXpRemaining()
        {
            return GetXpNext() - xp;
        }

        /// <summary>
        /// Returns the XpRequired of that level, or 0 with a warning when the index is outside the
        /// table.
        /// </summary>
        public long GetLevelXp(int level)
        {
            HeroLevel heroLevel = (HeroLevel)GetLevelAt(level);
            if (heroLevel == null)
            {
                LogUtils.LogWarning("Hero level was null for level: " + level);
                return 0;
            }
            return heroLevel.XpRequired;
        }

        public Stat GetStat(string subtype)
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            return level.GetStat(subtype);
        }

        public List<Stat> GetStats()
        {
            return stats;
        }

        public string GetName()
        {
            return Name;
        }

        public long GetCurrentPower()
        {
            ILevel currentLevel = GetCurrentLevel();
            return (currentLevel != null) ? currentLevel.GetPowerGain() : 0;
        }

        public bool IsCapturedOrDead()
        {
            // True only while a return time is set and the server clock has not yet reached it.
            return ReturnTime > 0 && TimerManager.GetServerTimeSeconds() < ReturnTime;
        }

        /// <summary>
        /// Heroes are equal only when type, subtype and unique id match. Two distinct objects
        /// without a unique id are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }

            Hero hero = obj as Hero;
            if (hero == null) { return false; }

            if (!hero.Type.Equals(type) || !hero.Subtype.Equals(subtype))
            {
                return false;
            }

            if (!UniqueIdObject.HasUniqueId() || !hero.UniqueIdObject.HasUniqueId())
            {
                return false;
            }

            return UniqueIdObject.GetUniqueId() == hero.UniqueIdObject.GetUniqueId();
        }

        /// <summary>
        /// Combines type, subtype and unique id with a multiply-by-31 scheme, using -1 for a
        /// missing id, so equal heroes hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int prime = 31;
            int result = 1;
            result = prime * result + ((type == null) ? 0 : type.GetHashCode());
            result = prime * result + ((subtype == null) ? 0 : subtype.GetHashCode());
            result = prime * result + (UniqueIdObject.HasUniqueId() ? UniqueIdObject.GetUniqueId().GetHashCode() : -1);
            return result;
        }

        public long CalculateReviveSeconds()
        {
            HeroLevel level = (HeroLevel)GetCurrentLevel();
            return level.ReviveTimeSeconds;
        }

        /// <summary>
        /// Adds xpValue and re-evaluates the level. It then adds the same raw amount to the
        /// player's hero_xp_earned counter when a current player exists.
        /// </summary>
        public void AdjustXp(long xpValue, Action<Hero, int, int> onLevelUpCallback)
        {
            SetXp(xp + xpValue, onLevelUpCallback);

            Player player = Player.GetCurrentPlayer();
            if (player != null)
            {
                player.AdjustCounter("hero_xp_earned", xpValue);
            }
        }

        /// <summary>
        /// Unlike SetXpWithoutLevelUp, this fires the level-up callback and event when the new xp
        /// raises the level.
        /// </summary>
        public void SetXp(long xpValue, Action<Hero, int, int> onLevelUpCallback)
        {
            xp = xpValue;
            UpdateLevel(false, onLevelUpCallback);
        }

        public void EquipItem(Item item)
        {
            equipped.Add(item);
        }

        public void UnequipItem(Item item)
        {
            equipped.Remove(item);
        }

        /// <summary>
        /// Returns the first equipped item whose slot subtype matches, or null; GetEquipCount
        /// counts all such items.
        /// </summary>
        public Item GetEquippedItem(Slot slot)
        {
            foreach (Item item in equipped)
            {
                if (item.Slot.Subtype == slot.Subtype)
                {
                    return item;
                }
            }
            return null;
        }

        public int GetEquipCount(Slot slot)
        {
            int count = 0;
            foreach (Item item in equipped)
            {
                if (item.Slot.Subtype == slot.Subtype)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Adds regen rate × minutes and clamps to the maximum, then fires the energy-changed
        /// event. A full hero is left alone and no event fires. Example: rate 3 over 5 minutes
        /// takes energy from 90 of 100 to 105, which is clamped to 100.
        /// </summary>
        public void RegenerateEnergy(int numOfMinutes)
        {
            int maxEnergy = GetMaxEnergy();
            if (Energy < maxEnergy)
            {
                int numToGenerate = GetHeroEnergyRegenRate() * numOfMinutes;
                Energy += numToGenerate;

                if (Energy > maxEnergy)
                {
                    Energy = maxEnergy;
                }

                PlayerEvents.FireHeroEnergyChangedEvent();
            }
        }

        /// <summary>
        /// Reads the player's hero_energy_regen stat rounded down, so 2.7 gives 2 energy per
        /// minute.
        /// </summary>
        public static int GetHeroEnergyRegenRate()
        {
            Stat regenStat = Player.GetCurrentPlayer().CalculateStat("hero_energy_regen");
            return (int)Math.Floor(regenStat.CalculateValue());
        }
        
    }
}
