/*
 * Carries only a category name. OnParseKey sets it from the "name" key and ignores any other key.
 * DoClone copies it, and GetName returns it for INameable.
 */
using UnityEngine;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
    public class ObjectiveCategoryMold : JsonGameMold, INameable
    {
        public string name;

        public ObjectiveCategoryMold()
            : base("objective_category")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new ObjectiveCategoryMold();
        }

        protected override object DoClone()
        {
            return new ObjectiveCategoryMold()
            {
                name = this.name,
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

                default:
                    break;
            }
            ;
        }

        /// <summary>
        /// Returns null if no name has been parsed.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
