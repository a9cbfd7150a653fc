/*
 * Holds one item parsed from JSON. Its fields are a name, quantity, rarity and required level, six
 * integer stats, a category, a slot, a stats array, an array of alternative cost sets, and an
 * array of contained items, where each contained item is again an ItemMold. OnParseKey parses
 * scalar keys with int casts and builds the nested molds for the other keys. GetCosts picks one
 * cost set by index and returns null, logging a warning where useful, when it cannot. DoClone,
 * Convert and GetName follow the same pattern as the other molds.
 */
using Darkzone.Game.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class ItemMold : JsonGameMold, INameable
    {
        public string name;
        public int quantity;
        public ItemCategoryMold category;
        /// <summary>
        /// Indexed by GetCosts; each entry is one ItemCostsMold with its own costs array.
        /// </summary>
        public ItemCostsMold[] item_costs;
        /// <summary>
        /// Nested items of the same type, parsed recursively through
        /// ParseBaseObjectArray&lt;ItemMold&gt;.
        /// </summary>
        public ItemMold[] contains;

        public int rarity;
        public int required_level;
        
        public int attack;
        public int defense;
        public int health;
        public int speed;
        public int load;
        public int power;
        public SlotMold slot;

        public StatMold[] stats;

        public ItemMold()
            : base("item")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new ItemMold();
        }

        protected override object DoClone()
        {
            var clone = new ItemMold();
            clone.name = name;
            clone.quantity = quantity;
            // category, item_costs, contains, stats and slot are all shared by reference with the
            // clone.
            clone.category = category;
            clone.item_costs = item_costs;
            clone.contains = contains;

            clone.rarity = rarity;
            clone.required_level = required_level;

            clone.attack = attack;
            clone.defense = defense;
            clone.health = health;
            clone.speed = speed;
            clone.load = load;
            clone.power = power;
            clone.stats = stats;
            clone.slot = slot;
            return clone;
        }

        public override GameData Convert()
        {
            return (Item)this;
        }

        public static explicit operator Item(ItemMold item)
        {
            if(item == null)
            {
                return null;
            }

            return new Item(item);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "name":
                    name = (string)value;
                    break;
                case "quantity":
                    quantity = (int)value;
                    break;
                case "rarity":
                    rarity = (int)value;
                    break;
                case "required_level":
                    required_level = (int)value;
                    break;
                case "attack":
                    attack = (int)value;
                    break;
                case "defense":
                    defense = (int)value;
                    break;
                case "health":
                    health = (int)value;
                    break;
                case "speed":
                    speed = (int)value;
                    break;
                case "load":
                    load = (int)value;
                    break;
                case "power":
                    power = (int)value;
                    break;
                case "category":
                    // category passes false as the flag, where the other nested molds pass isMold.
                    category = value.ParseBaseObject<ItemCategoryMold>(false);
                    break;
                case "slot":
                    slot = value.ParseBaseObject<SlotMold>(isMold);
                    break;
                case "item_costs":
                    item_costs = value.ParseBaseObjectArray<ItemCostsMold>(item_costs, isMold);
                    break;
                case "contains":
                    contains = value.ParseBaseObjectArray<ItemMold>(contains, isMold);
                    break;
                case "stats":
                    stats = value.ParseBaseObjectArray<StatMold>(stats, isMold);
                    break;
            }
        }

        public CostMold[] GetCosts(int index)
        {
            // When no item_costs key was parsed, the method returns null without logging a
            // warning.
            if(item_costs == null)
            {
                return null;
            }

            // For example, with two entries the valid indexes are 0 and 1, while -1 or 2 log a
            // warning and return null.
            if(index < 0 || index >= item_costs.Length)
            {
                LogUtils.LogWarning("Invalid cost index");
                return null;
            }

            ItemCostsMold itemCosts = item_costs[index];
            // A null entry inside the array also returns null, and the warning records the index
            // and the inherited subtype to identify the item.
            if(itemCosts == null)
            {
                LogUtils.LogWarning("Null item costs: " + index + " item subtype: " + subtype);
                return null;
            }

            // Returns the array held by the entry itself, not a copy, so any change a caller makes
            // alters the mold's own data.
            return itemCosts.costs;
        }

        public string GetName()
        {
            return name;
        }
    }
}
