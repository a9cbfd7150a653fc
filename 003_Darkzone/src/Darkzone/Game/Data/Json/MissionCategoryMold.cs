/*
 * Holds a mission category read from JSON: a name, an integer quantity and a require_alliance
 * flag. OnParseKey fills each of these from its key. DoClone copies all three, Convert yields a
 * MissionCategory through the explicit cast, and GetName serves INameable.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    /// <summary>
    /// MissionMold.category and VipLevelMold.mission_generate are both filled with objects of this
    /// type.
    /// </summary>
    public class MissionCategoryMold : JsonGameMold, INameable
    {
        public string name;
        public int quantity;
        /// <summary>
        /// Read with LitJson's explicit bool conversion, which throws InvalidCastException for a
        /// non-boolean JSON value; the flag stays false when the key is missing.
        /// </summary>
        public bool require_alliance;

        public MissionCategoryMold()
            : base("mission_category")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new MissionCategoryMold();
        }

        protected override object DoClone()
        {
            var clone = new MissionCategoryMold();
            clone.name = name;
            clone.quantity = quantity;
            clone.require_alliance = require_alliance;

            return clone;
        }

        public override GameData Convert()
        {
            return (MissionCategory)this;
        }

        public static explicit operator MissionCategory(MissionCategoryMold categoryData)
        {
            if(categoryData == null)
            {
                return null;
            }

            return new MissionCategory(categoryData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "require_alliance":
                    require_alliance = (bool)value;
                    break;
                case "name":
                    name = (string)value;
                    break;
                case "quantity":
                    quantity = (int)value;
                    break;
            }
        }

        public string GetName()
        {
            return name;
        }
    }
}
