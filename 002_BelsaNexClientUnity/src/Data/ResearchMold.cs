/*
 * Holds a research entry: a name, a category, an array of per-level data, the current level,
 * upgrade and cooldown timestamps, and help-request fields, all parsed key by key from JSON.
 * GetLevelAt and GetMaxLevel index into levels, and GetName serves INameable callers. DoClone
 * copies all nine fields and shares the levels array with the source.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ResearchMold : JsonGameMold, INameable
    {
        public string name;
        public ResearchCategoryMold category;
        public ResearchLevelMold[] levels;
        public int level;
        public long upgrade_ts;
        public long cooldown_ts;
        public bool ally_upgrade;
        /// <summary>
        /// Initialised to -1, so any instance without a help_request_id key, including one from
        /// CloneNew, holds -1 rather than 0.
        /// </summary>
        public long help_request_id = -1L;
        public bool help_request_allowed;

        public ResearchMold() : base("research") { }

        public override JsonGameMold CloneNew()
        {
            return new ResearchMold();
        }

        protected override object DoClone()
        {
            return new ResearchMold
            {
                name = name,
                category = category,
                levels = levels,
                level = level,
                upgrade_ts = upgrade_ts,
                cooldown_ts = cooldown_ts,
                ally_upgrade = ally_upgrade,
                help_request_id = help_request_id,
                help_request_allowed = help_request_allowed
            };
        }

        /// <summary>
        /// Returns the highest valid index into levels rather than its count; for example, five
        /// entries give 4.
        /// </summary>
        public int GetMaxLevel()
        {
            return levels.Length - 1;
        }

        /// <summary>
        /// Returns the entry at that index, or null when levels was never parsed or the index is at
        /// or past the end. With three levels, GetLevelAt(2) returns the last entry and
        /// GetLevelAt(3) returns null.
        /// </summary>
        public ResearchLevelMold GetLevelAt(int level)
        {
            if (levels == null || level >= levels.Length)
            {
                return null;
            }
            return levels[level];
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            // Most cases return while the last two break; both leave the method, so the difference
            // has no effect.
            switch (key)
            {
                case "name":
                    name = (string) value;
                    return;

                case "category":
                    category = value.ParseBaseObject<ResearchCategoryMold>(moldManager, isMold);
                    return;


                case "levels":
                    levels = value.ParseBaseObjectArray<ResearchLevelMold>(moldManager, isMold);
                    return;

                case "level":
                    level = (int) value;
                    return;

                case "upgrade_ts":
                    upgrade_ts = value.GetLong();
                    return;

                case "cooldown_ts":
                    cooldown_ts = value.GetLong();
                    return;

                case "ally_upgrade":
                    ally_upgrade = (bool) value;
                    return;

                case "help_request_id":
                    help_request_id = value.GetLong();
                    break;

                case "help_request_allowed":
                    help_request_allowed = (bool) value;
                    break;
            }
        }

        public string GetName()
        {
            return name;
        }
    }
}
