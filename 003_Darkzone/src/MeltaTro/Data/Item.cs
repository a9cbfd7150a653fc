/*
 * Data classes built from item molds. Item carries quantity, rarity, level, category, slot, cost
 * options, contents and per-level data. Next to it are ItemCategory, ItemCosts, ItemLevel, ItemSet
 * and ItemSetBonus, each with an explicit cast from its mold that returns null for a null mold. An
 * item's Level is an index into its levels list, so stat and attribute lookups go through
 * GetLevelAt and return null when that index is out of range. Factory methods fetch the mold from
 * MoldManager by subtype and set quantity and level. GetGearDisassembleRewards turns a gear item's
 * costs into reward items worth a quarter of each cost, merged by subtype.
 */
using System.Collections.Generic;
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data {
    public class Item : GameData, INameable, IStatContainer {
        /// <summary>
        /// Each entry is one alternative way to pay for the item, chosen by index in GetCosts.
        /// </summary>
        private List<ItemCosts> itemCosts;
        public List<Item> contains;
        public List<RandomReward> containsRandom;
        public List<ItemLevel> levels;

        public static readonly string[] TeleportItems = new string[] { "city_teleport", "city_teleport_newbie" };
        public static readonly string[] RelocateItems = new string[] { "city_relocate", "city_relocate_newbie" };
        public static readonly string MobileOutpostVehicleItem = "mobile_outpost_vehicle";

        /// <summary>
        /// The lists are created before CopyArrayToList fills them from the mold. Category and Slot
        /// come through the explicit casts from their molds.
        /// </summary>
        public Item(ItemMold item) : base(item.type, item.subtype) {
            this.itemCosts = new List<ItemCosts>();
            this.contains = new List<Item>();
            this.containsRandom = new List<RandomReward>();
            this.levels = new List<ItemLevel>();

            this.Name = item.name;
            this.Quantity = item.quantity;
            this.Rarity = item.rarity;
            this.RequiredLevel = item.required_level;
            this.Level = item.level;
            this.Category = (ItemCategory) item.category;
            this.Slot = (Slot) item.slot;

            CopyArrayToList(item.item_costs, itemCosts);
            CopyArrayToList(item.contains, contains);
            CopyArrayToList(item.contains_random, containsRandom);
            CopyArrayToList(item.levels, levels);
        }

        public string Name {
            get; set;
        }

        public int Quantity {
            get; set;
        }

        public int Rarity {
            get; set;
        }

        public int RequiredLevel {
            get; set;
        }

        public int Level {
            get; set;
        }

        public ItemCategory Category {
            get; set;
        }

        public Slot Slot {
            get; set;
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<ItemCosts> ItemCosts {
            get {
                return this.itemCosts;
            }
        }

        public static explicit operator Item(ItemMold mold) {
            if (mold == null) {
                return null;
            }
            return new Item(mold);
        }

        /// <summary>
        /// Multiplies the current level's attribute by the stack size unless multiplyQuantity is
        /// false. For example, attack 10 on a stack of 3 gives 30. A missing attribute gives 0.
        /// </summary>
        public int CalculateAttribute(string attributeSubtype, bool multiplyQuantity = true) {
            ItemLevel currentLevel = GetCurrentLevel();
            return currentLevel.GetAttributeValue(attributeSubtype) * (multiplyQuantity ? this.Quantity : 1);
        }

        /// <summary>
        /// Returns null when MoldManager has no mold for the subtype. Inventory.AddItemInternal
        /// checks for this and throws its own error.
        /// </summary>
        public static Item CreateItem(string subtype) {
            ItemMold itemMold = MoldManager.Get().GetMold<ItemMold>(subtype);
            if (itemMold == null) {
                return null;
            }
            return new Item(itemMold);
        }

        /// <summary>
        /// Writes quantity and level onto the fetched mold itself before the Item copies them.
        /// </summary>
        public static Item CreateItem(string subtype, int quantity, int level) {
            ItemMold itemMold = MoldManager.Get().GetMold<ItemMold>(subtype);
            if (itemMold == null) {
                return null;
            }
            itemMold.quantity = quantity;
            itemMold.level = level;
            return new Item(itemMold);
        }

        public string GetName() {
            return this.Name;
        }

        /// <summary>
        /// Picks one cost option by index. An out-of-range index or a null entry logs a warning and
        /// returns null instead of throwing.
        /// </summary>
        public List<Cost> GetCosts(int index = 0) {
            if (index < 0 || index >= itemCosts.Count) {
                LogUtils.LogWarning("Invalid cost index");
                return null;
            }
            ItemCosts itemCost = itemCosts[index];
            if (itemCost == null) {
                LogUtils.LogWarning("Null item costs: " + index + " item subtype: " + Subtype);
                return null;
            }
            return itemCost.costs;
        }

        /// <summary>
        /// Returns the index of the first cost option that holds a currency cost targeting the key
        /// for currencyType. When nothing matches it returns 0, the same value as a match on the
        /// first option.
        /// </summary>
        public int GetItemCostIndex(CurrencyType currencyType) {
            string currencyKey = EnumUtils.GetCurrencyKey(currencyType);
            for (int i = 0; i < itemCosts.Count; i++) {
                ItemCosts itemCost = itemCosts[i];
                List<Cost> costs = itemCost.costs;
                for (int j = 0; j < costs.Count; j++) {
                    Cost cost = costs[j];
                    if (cost.IsCurrency() && (currencyKey.Equals(cost.TargetSubtype))) {
                        return i;
                    }
                }
            }
            // No currency cost was found
            return 0;
        }

        /// <summary>
        /// Sets Quantity through an object initializer after the constructor has copied the mold,
        /// so the mold is left unchanged, unlike CreateItem with quantity and level.
        /// </summary>
        public static Item Create(string itemSubtype, int quantity) {
            ItemMold itemMold = MoldManager.Get().GetMold<ItemMold>(itemSubtype);
            return new Item(itemMold) { Quantity = quantity };
        }

        // Overload to include level
        public static Item Create(string itemSubtype, int quantity, int level) {
            ItemMold itemMold = MoldManager.Get().GetMold<ItemMold>(itemSubtype);
            return new Item(itemMold) { Quantity = quantity, Level = level };
        }

        /// <summary>
        /// Levels are 0-based. An item with 5 entries accepts indices 0 through 4; anything else
        /// returns null.
        /// </summary>
        public ItemLevel GetLevelAt(int level) {
            if (level < 0 || level >= levels.Count) {
                return null;
            }
            return levels[level];
        }

        public ItemLevel GetCurrentLevel() {
            return GetLevelAt(this.Level);
        }

        /// <summary>
        /// With 5 entries this gives 4, and with an empty list it gives -1.
        /// </summary>
        public int GetMaxLevel() {
            return levels.Count - 1;
        }

        /// <summary>
        /// Returns null either when the current level is out of range or when the level has no stat
        /// of that subtype.
        /// </summary>
        public Stat GetStat(string subtype) {
            ItemLevel currentLevel = GetCurrentLevel();
            if (currentLevel == null) {
                return null;
            }
            return currentLevel.stats.Get(subtype);
        }

        public Attribute GetAttribute(string subtype) {
            ItemLevel currentLevel = GetCurrentLevel();
            if (currentLevel == null) {
                return null;
            }
            return currentLevel.attributes.Get(subtype);
        }

        /// <summary>
        /// Works on the gear argument, not on this item. It walks from the gear's level down to 0,
        /// adding a quarter of every level cost, truncated to an int. At index 1 it also adds a
        /// quarter of the first cost option. For example, a level-2 gear whose levels each cost 100
        /// of one resource, with a first option of 40, gives 25 + 10 + 25 + 25 = 85 after merging.
        /// </summary>
        public List<Item> GetGearDisassembleRewards(Item gear) {
            var rewards = new List<Item>();
            for (int i = gear.Level; i >= 0; i--) {
                if (i == 1) {
                    for (int j = 0; j < gear.ItemCosts[0].costs.Count; j++) {
                        Cost c = gear.ItemCosts[0].costs[j];
                        Item item = CreateItem(c.TargetSubtype);
                        item.Quantity = (int)(c.Quantity * 0.25);
                        rewards.Add(item);
                    }
                }
                for (int j = 0; j < gear.levels[i].costs.Count; j++) {
                    Cost c = gear.levels[i].costs[j];
                    Item item = CreateItem(c.TargetSubtype);
                    item.Quantity = (int)(c.Quantity * 0.25);
                    rewards.Add(item);
                }
            }
            return FlattenItemList(rewards);
        }

        /// <summary>
        /// The first pass only checks whether any subtype repeats; if none does, the same list is
        /// returned untouched. Otherwise the first item of each subtype is kept, and later items'
        /// quantities are added into that same object.
        /// </summary>
        private List<Item> FlattenItemList(List<Item> items) {
            bool containsDuplicates = false;
            for (int i = 0; i < items.Count; i++) {
                Item currentItem = items[i];
                Item duplicateItem = items.Find(item => !object.ReferenceEquals(item, currentItem) &&
                    item.Subtype.Equals(currentItem.Subtype));
                if (duplicateItem != null) {
                    containsDuplicates = true;
                    break;
                }
            }

            if (!containsDuplicates) {
                return items;
            }

            List<Item> flattenedItems = new List<Item>();
            for (int i = 0; i < items.Count; i++) {
                Item item = items[i];
                // Looks up the merged list by subtype to find an earlier item to add into.
                Item flattenedItem = flattenedItems.Get(item.Subtype);
                if (flattenedItem == null) {
                    flattenedItems.Add(item);
                } else {
                    flattenedItem.Quantity += item.Quantity;
                }
            }

            return flattenedItems;
        }
    }

    /// <summary>
    /// A named category from its mold. Inventory.GetAllGearItems tests its Subtype.
    /// </summary>
    public class ItemCategory : GameData, INameable {
        public ItemCategory(ItemCategoryMold category) : base(category.type, category.subtype) {
            this.Name = category.name;
        }

        public string Name {
            get; set;
        }

        public static explicit operator ItemCategory(ItemCategoryMold mold) {
            if (mold == null) {
                return null;
            }
            return new ItemCategory(mold);
        }

        public string GetName() {
            return Name;
        }
    }

    /// <summary>
    /// One cost option: a group of costs together with its requirements, each copied from the mold
    /// into a list created in the base constructor.
    /// </summary>
    public class ItemCosts : GameData {
        public List<Cost> costs;
        public List<Requirement> requirements;

        public ItemCosts(string type, string subtype) : base(type, subtype) {
            this.costs = new List<Cost>(2);
            this.requirements = new List<Requirement>();
        }

        public ItemCosts(ItemCostsMold mold) : this(mold.type, mold.subtype) {
            CopyArrayToList(mold.costs, costs);
            CopyArrayToList(mold.requirements, requirements);
        }

        public static explicit operator ItemCosts(ItemCostsMold mold) {
            if (mold == null) {
                return null;
            }
            return new ItemCosts(mold);
        }
    }

    /// <summary>
    /// Data for one entry of an item's levels list, selected by Item.Level. Its costs are what
    /// GetGearDisassembleRewards refunds a quarter of.
    /// </summary>
    public class ItemLevel : GameData {
        public List<Requirement> requirements;
        public List<Cost> costs;
        public List<Attribute> attributes;
        public List<Stat> stats;

        public ItemLevel(string type, string subtype) : base(type, subtype) {
            this.requirements = new List<Requirement>();
            this.costs = new List<Cost>();
            this.attributes = new List<Attribute>();
            this.stats = new List<Stat>();
        }

        public ItemLevel(ItemLevelMold mold) : this(mold.type, mold.subtype) {
            CopyArrayToList(mold.requirements, requirements);
            CopyArrayToList(mold.costs, costs);
            CopyArrayToList(mold.attributes, attributes);
            CopyArrayToList(mold.stats, stats);
        }

        public static explicit operator ItemLevel(ItemLevelMold mold) {
            if (mold == null) {
                return null;
            }
            return new ItemLevel(mold);
        }

        /// <summary>
        /// Returns 0 for a missing attribute, so CalculateAttribute can multiply the result without
        /// a null check.
        /// </summary>
        public int GetAttributeValue(string attributeSubtype) {
            Attribute attribute = attributes.Get(attributeSubtype);
            return attribute != null ? attribute.Value : 0;
        }

        /// <summary>
        /// The fixed-name getters below each look up one attribute subtype and return 0 when it is
        /// missing, the same as GetAttributeValue with that name.
        /// </summary>
        public int GetAttack() {
            Attribute attribute = attributes.Get("attack");
            if (attribute == null) {
                return 0;
            }
            return attribute.Value;
        }

        public int GetDefense() {
            Attribute attribute = attributes.Get("defense");
            if (attribute == null) {
                return 0;
            }
            return attribute.Value;
        }

        public int GetHealth() {
            Attribute attribute = attributes.Get("health");
            if (attribute == null) {
                return 0;
            }
            return attribute.Value;
        }

        public int GetSpeed() {
            Attribute attribute = attributes.Get("speed");
            if (attribute == null) {
                return 0;
            }
            return attribute.Value;
        }

        public int GetLoad() {
            Attribute attribute = attributes.Get("load");
            if (attribute == null) {
                return 0;
            }
            return attribute.Value;
        }

        public int GetMonsterAttack() {
            Attribute attribute = attributes.Get("monster_attack");
            if (attribute == null) {
                return 0;
            }
            return attribute.Value;
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<Stat> GetStats() {
            return stats;
        }
    }

    /// <summary>
    /// Holds a set's list of bonuses copied from its mold. Nothing in this class chooses which
    /// bonus applies.
    /// </summary>
    public class ItemSet : GameData {
        public List<ItemSetBonus> bonuses;

        public ItemSet(string type, string subtype) : base(type, subtype) {
            this.bonuses = new List<ItemSetBonus>();
        }

        public ItemSet(ItemSetMold mold) : this(mold.type, mold.subtype) {
            CopyArrayToList(mold.bonuses, bonuses);
        }

        public static explicit operator ItemSet(ItemSetMold mold) {
            if (mold == null) {
                return null;
            }
            return new ItemSet(mold);
        }
    }

    /// <summary>
    /// Holds the attribute and stat lists of one set bonus, copied from its mold.
    /// </summary>
    public class ItemSetBonus : GameData {
        public List<Attribute> attributes;
        public List<Stat> stats;

        public ItemSetBonus(string type, string subtype) : base(type, subtype) {
            this.attributes = new List<Attribute>();
            this.stats = new List<Stat>();
        }

        public ItemSetBonus(ItemSetBonusMold mold) : this(mold.type, mold.subtype) {
            CopyArrayToList(mold.attributes, attributes);
            CopyArrayToList(mold.stats, stats);
        }

        public static explicit operator ItemSetBonus(ItemSetBonusMold mold) {
            if (mold == null) {
                return null;
            }
            return new ItemSetBonus(mold);
        }
    }
}
