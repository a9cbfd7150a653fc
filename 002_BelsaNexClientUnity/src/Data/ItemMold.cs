/*
 * Describes an item read from JSON. OnParseKey maps each known key onto a public field. It turns
 * nested objects and arrays into other mold types through ParseBaseObject and
 * ParseBaseObjectArray, using the manager and the isMold flag, and skips unknown keys. Contained
 * items are themselves ItemMold instances, so parsing can recurse. The set field leads on to
 * ItemSetMold and then to its bonuses. CloneNew gives an empty instance, while DoClone builds a
 * shallow copy, and the cost helpers either read the item_costs options by position or find a
 * position by currency.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ItemMold : JsonGameMold, INameable
    {
        public string name;
        /// <summary>
        /// Parsed with a fixed false flag instead of the instance's isMold value, unlike the other
        /// nested fields below.
        /// </summary>
        public ItemCategoryMold category;
        public ItemSetMold set;
        /// <summary>
        /// Each entry is one cost option; GetCosts, GetItemCosts and GetItemCostIndex all address
        /// it by its position in this array.
        /// </summary>
        public ItemCostsMold[] item_costs;
        public ItemMold[] contains;
        public RandomRewardMold[] contains_random;
        public ItemLevelMold[] levels;
        public int quantity;
        public int level;
        public int rarity;
        public int required_level;
        public bool purchasable;
        public SlotMold slot;

        public ItemMold() : base("item")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new ItemMold();
        }

        protected override object DoClone()
        {
            // Assigning the array and mold fields means the clone and the source point at the same
            // arrays and objects, so changing an element through one shows in the other.
            return new ItemMold
            {
                name = name,
                quantity = quantity,
                category = category,
                set = set,
                item_costs = item_costs,
                contains = contains,
                contains_random = contains_random,
                rarity = rarity,
                required_level = required_level,
                level = level,
                levels = levels,
                slot = slot,
                purchasable = purchasable
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string) value;
                    break;
                case "quantity":
                    // The LitJson explicit cast throws if the value is not held as an int, for
                    // example when the JSON holds a string there.
                    quantity = (int) value;
                    break;
                case "category":
                    category = value.ParseBaseObject<ItemCategoryMold>(moldManager, false);
                    break;
                case "set":
                    set = value.ParseBaseObject<ItemSetMold>(moldManager, isMold);
                    break;
                case "slot":
                    slot = value.ParseBaseObject<SlotMold>(moldManager, isMold);
                    break;
                case "item_costs":
                    item_costs = value.ParseBaseObjectArray<ItemCostsMold>(moldManager, isMold);
                    break;
                case "contains":
                    contains = value.ParseBaseObjectArray<ItemMold>(moldManager, isMold);
                    break;
                case "contains_random":
                    contains_random = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
                    break;
                case "rarity":
                    rarity = (int) value;
                    break;
                case "required_level":
                    required_level = (int) value;
                    break;
                case "level":
                    level = (int) value;
                    break;
                case "levels":
                    levels = value.ParseBaseObjectArray<ItemLevelMold>(moldManager, isMold);
                    break;
                case "purchasable":
                    purchasable = (bool)value;
                    break;
                default:
                    break;
            }
        }

        public CostMold[] GetCosts(int index)
        {
            // Returns null in three cases: when there are no options, when the index is out of
            // range (with a warning), or when the option is null (with a warning naming the index
            // and the base subtype). With two options, index 2 or -1 hits the range check.
            if (item_costs == null) return null;
            if (index < 0 || index >= item_costs.Length)
            {
                LogUtils.LogWarning("Invalid cost index");
                return null;
            }

            var itemCost = item_costs[index];
            if (itemCost == null)
            {
                LogUtils.LogWarning("Null item costs: " + index + " item subtype: " + subtype);
                return null;
            }
            // This can still be null when the chosen option has no costs array.
            return itemCost.costs;
        }

        /// <summary>
        /// Same checks as GetCosts, but it hands back the option itself, so a null entry is
        /// returned without any warning.
        /// </summary>
        public ItemCostsMold GetItemCosts(int index)
        {
            if (item_costs == null) return null;
            if (index < 0 || index >= item_costs.Length)
            {
                LogUtils.LogWarning("Invalid cost index");
                return null;
            }

            return item_costs[index];
        }

        public int GetItemCostIndex(string currencySubtype)
        {
            // Missing options and options without a costs array are skipped.
            if (item_costs == null) return 0;
            for (var index = 0; index < item_costs.Length; index++)
            {
                var itemCost = item_costs[index];
                if (itemCost == null || itemCost.costs == null) continue;
                foreach (var cost in itemCost.costs)
                {
                    // Returns the first option holding a currency cost whose target matches. With
                    // options [{coins}, {gems}], asking for gems gives 1.
                    if (cost.subtype.Equals("currency") && currencySubtype.Equals(cost.target_subtype)) return index;
                }
            }

            // No match also falls back to 0, so a caller cannot tell it apart from a real match in
            // the first option; asking for silver in the example above also gives 0.
            return 0;
        }

        public string GetName()
        {
            return name;
        }
    }
}
