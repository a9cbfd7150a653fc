/*
 * Defines three molds for hero skills. The first is a category that holds only a name. The second
 * is a per-level entry that holds arrays of RequirementMold and StatMold. The third is the skill
 * itself, which holds one HeroSkillCategoryMold, a name, an int level and an array of
 * HeroSkillLevelMold. The skill's OnParseKey builds the category and the levels array from their
 * nested JSON values, so parsing one hero_skill object fills all three types. Each class copies
 * its fields in DoClone and converts itself to HeroSkillCategory, HeroSkillLevel or HeroSkill
 * through an explicit cast that returns null for a null mold.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    /// <summary>
    /// Only the name key is read; any other key in a category object is dropped.
    /// </summary>
    public class HeroSkillCategoryMold : JsonGameMold
    {
        public string name;

        public HeroSkillCategoryMold()
            : base("hero_skill_category")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new HeroSkillCategoryMold();
        }

        protected override object DoClone()
        {
            var clone = new HeroSkillCategoryMold();
            clone.name = name;
            return clone;
        }

        public override GameData Convert()
        {
            return (HeroSkillCategory)this;
        }

        public static explicit operator HeroSkillCategory(HeroSkillCategoryMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new HeroSkillCategory(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "name":
                    name = (string)value;
                    break;
            }
        }
    }

    /// <summary>
    /// Holds the requirements and stat arrays for one entry of HeroSkillMold.levels.
    /// </summary>
    public class HeroSkillLevelMold : JsonGameMold
    {
        public RequirementMold[] requirements;
        public StatMold[] stats;

        public HeroSkillLevelMold()
            : base("hero_skill_level")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new HeroSkillLevelMold();
        }

        protected override object DoClone()
        {
            var clone = new HeroSkillLevelMold();
            // Both arrays are shared with the clone, not copied.
            clone.requirements = requirements;
            clone.stats = stats;

            return clone;
        }

        public override GameData Convert()
        {
            return (HeroSkillLevel)this;
        }

        public static explicit operator HeroSkillLevel(HeroSkillLevelMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new HeroSkillLevel(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "requirements":
                    requirements = value.ParseBaseObjectArray<RequirementMold>(requirements, isMold);
                    break;
                case "stats":
                    stats = value.ParseBaseObjectArray<StatMold>(stats, isMold);
                    break;
            }
        }
    }

    public class HeroSkillMold : JsonGameMold, INameable
    {
        /// <summary>
        /// Filled from the nested JSON object under the category key through ParseBaseObject.
        /// </summary>
        public HeroSkillCategoryMold category;
        public string name;
        /// <summary>
        /// level is a single int read from the level key, while levels is the array of per-level
        /// entries. The two are parsed independently, and nothing here ties level to an index in
        /// levels.
        /// </summary>
        public int level;

        public HeroSkillLevelMold[] levels;

        public HeroSkillMold()
            : base("hero_skill")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new HeroSkillMold();
        }

        protected override object DoClone()
        {
            var clone = new HeroSkillMold();
            // The clone refers to the same category object and the same levels array, so edits
            // made through either mold reach both.
            clone.category = category;
            clone.name = name;
            clone.level = level;

            clone.levels = levels;

            return clone;
        }

        public override GameData Convert()
        {
            return (HeroSkill)this;
        }

        public static explicit operator HeroSkill(HeroSkillMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new HeroSkill(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "category":
                    category = value.ParseBaseObject<HeroSkillCategoryMold>(isMold);
                    break;
                case "name":
                    name = (string)value;
                    break;
                case "level":
                    level = (int)value;
                    break;
                case "levels":
                    levels = value.ParseBaseObjectArray<HeroSkillLevelMold>(levels, isMold);
                    break;
            }
        }

        /// <summary>
        /// Returns the skill's own name for INameable; the category's name is kept separately in
        /// category.name.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
