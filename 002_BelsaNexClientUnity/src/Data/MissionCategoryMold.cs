/*
 * Describes a mission category parsed from JSON. OnParseKey fills name, quantity and
 * require_alliance as their keys arrive and ignores any other key. DoClone copies all three
 * values, CloneNew gives a blank instance, and GetName exposes name through INameable.
 */
using UnityEngine;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
    public class MissionCategoryMold : JsonGameMold, INameable
    {
        public string name;
        public int quantity;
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
            return new MissionCategoryMold()
            {
                name = this.name,
                quantity = this.quantity,
                require_alliance = this.require_alliance,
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

                case "quantity":
                    // The explicit LitJson int and bool conversions expect the JsonData to hold
                    // exactly that type.
                    quantity = ((int)value);
                    break;

                case "require_alliance":
                    require_alliance = ((bool)value);
                    break;

                default:
                    break;
            }
            ;
        }

        /// <summary>
        /// Returns null when no "name" key has been parsed.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
