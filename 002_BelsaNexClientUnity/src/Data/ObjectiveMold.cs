/*
 * Combines an objective's name, its category, a level number and the array of ObjectiveLevelMold
 * entries parsed from JSON. GetLevelAt reads from that array with bounds checks, and GetName
 * returns name for INameable. DoClone shares both category and levels with the source.
 */
using UnityEngine;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
    public class ObjectiveMold : JsonGameMold, INameable
    {
        public ObjectiveCategoryMold category;
        public string name;
        /// <summary>
        /// level is parsed separately from levels, and nothing here ties it to an index into that
        /// array.
        /// </summary>
        public int level;
        public ObjectiveLevelMold[] levels;

        public ObjectiveMold()
            : base("objective")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new ObjectiveMold();
        }

        protected override object DoClone()
        {
            return new ObjectiveMold()
            {
                category = this.category,
                name = this.name,
                level = this.level,
                levels = this.levels,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = ((string)value);
                    break;

                case "level":
                    level = ((int)value);
                    break;

                case "levels":
                    levels = value.ParseBaseObjectArray<ObjectiveLevelMold>(moldManager, isMold);
                    break;

                case "category":
                    category = value.ParseBaseObject<ObjectiveCategoryMold>(moldManager, isMold);
                    break;

                default:
                    break;
            }
            ;
        }

        /// <summary>
        /// Returns null instead of throwing when levels was never parsed or the index lies outside
        /// 0..Length-1. For example, with three levels, index 2 gives the third entry, while index
        /// 3 or -1 gives null.
        /// </summary>
        public ObjectiveLevelMold GetLevelAt(int index)
        {
            if (levels == null || index < 0 || index >= levels.Length)
                return null;

            return levels[index];
        }

        public string GetName()
        {
            return name;
        }
    }
}
