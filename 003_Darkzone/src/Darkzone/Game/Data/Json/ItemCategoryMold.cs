/*
 * Holds an item category made of a single name string, which OnParseKey reads from the name key.
 * DoClone copies the name, Convert yields an ItemCategory through the explicit cast, and GetName
 * exposes the name for INameable.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class ItemCategoryMold : JsonGameMold, INameable
    {
        public string name;

        public ItemCategoryMold()
            : base("item_category")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new ItemCategoryMold();
        }

        protected override object DoClone()
        {
            var clone = new ItemCategoryMold();
            clone.name = name;
            return clone;
        }

        public override GameData Convert()
        {
            return (ItemCategory)this;
        }

        public static explicit operator ItemCategory(ItemCategoryMold category)
        {
            // A null category maps to a null ItemCategory rather than to an object that wraps
            // null.
            if(category == null)
            {
                return null;
            }

            return new ItemCategory(category);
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

        public string GetName()
        {
            return name;
        }
    }
}
