/*
 * Keeps a list of item stacks keyed by subtype plus level, merging quantities when the same pair
 * is added again. Each change is reported through InventoryEvent via MessageQueue.Invoke. The
 * public add and take methods find the matching stack with Get(subtype, level), then change its
 * quantity or add or remove the entry. They then raise ItemAdded or ItemRemoved with the amounts
 * requested. AddItems loads a batch of molds and raises a single InventoryInit event. Lookups by
 * subtype alone scan or sum across all levels. The gear helpers, Subtract and both Add methods act
 * on the current player's inventory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using UnityEngine;

namespace MeltaTro.Data {
    public class Inventory {
        public event EventHandler InventoryEvent;
        /// <summary>
        /// Holds one entry per subtype-and-level pair when filled through these methods. Each
        /// entry's Quantity is its stack size.
        /// </summary>
        protected List<Item> items;

        public Inventory(int capacity = 1) {
            this.items = new List<Item>(capacity);
        }

        /// <summary>
        /// Used only by AddItems. The mold's quantity merges into a matching stack; otherwise the
        /// mold is converted into a new Item. No event is raised here.
        /// </summary>
        private void AddItemInternal(ItemMold itemMold) {
            string subtype = itemMold.subtype;
            Item item = Get(subtype, itemMold.level);
            if (item != null) {
                item.Quantity += itemMold.quantity;
            } else {
                this.items.Add((Item) itemMold);
            }
        }

        /// <summary>
        /// Returns the stack that now holds the quantity, and throws when no mold exists for the
        /// subtype. For example, adding 3 of a subtype already held at that level with quantity 2
        /// leaves one stack of 5.
        /// </summary>
        private Item AddItemInternal(string subtype, int quantity, int level) {
            Item item = Get(subtype, level);
            if (item != null) {
                item.Quantity += quantity;
                return item;
            }

            Item newItem = Item.CreateItem(subtype);
            if (newItem == null) {
                throw new ArgumentNullException("Unable to create an item of subtype: " + subtype);
            }

            newItem.Quantity = quantity;
            newItem.Level = level;
            this.items.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// The passed Item is not stored. Only its subtype, quantity and level are copied into the
        /// matching stack or a new one.
        /// </summary>
        public void AddItem(Item item) {
            AddItemInternal(item.Subtype, item.Quantity, item.Level);
            MessageQueue.Invoke(InventoryEvent, this, new InventoryEventArgs(InventoryEventType.ItemAdded, this,
                item.Subtype, item.Quantity, item.Level));
        }

        public void AddItem(string subtype, int quantity) {
            AddItem(subtype, quantity, 0);
        }

        public Item AddItem(string subtype, int quantity, int level) {
            Item item = AddItemInternal(subtype, quantity, level);
            MessageQueue.Invoke(InventoryEvent, this, new InventoryEventArgs(InventoryEventType.ItemAdded, this,
                subtype, quantity, level));

            return item;
        }

        /// <summary>
        /// When the stack is missing or too small, an error is logged and no event is raised.
        /// Otherwise the method takes exactly from that level: taking 2 from 5 leaves 3, and taking
        /// 5 removes the entry so no zero-quantity stack remains.
        /// </summary>
        public void TakeItem(string subtype, int quantity, int level = 0) {
            Item item = Get(subtype, level);
            if (item == null) {
                LogUtils.LogError("Can't take item: " + subtype + " quantity: " + quantity);
                return;
            }
            if (item.Quantity < quantity) {
                LogUtils.LogError("Can't take item: " + subtype + " q: " + quantity + " l: " + level +
                                  " inventory q: " + item.Quantity);
                return;
            }
            if (item.Quantity == quantity) {
                this.items.Remove(item);
            } else {
                item.Quantity -= quantity;
            }
            MessageQueue.Invoke(InventoryEvent, this, new InventoryEventArgs(InventoryEventType.ItemRemoved, this,
                subtype, quantity, level));
        }

        public void TakeAllItems(string itemSubtype) {
            // Walks backwards so that RemoveAt does not shift entries not yet visited. One
            // ItemRemoved event is raised per removed stack, carrying that stack's quantity and
            // level.
            for (int i = items.Count - 1; i >= 0; i--) {
                Item item = items[i];

                if (item.Subtype.Equals(itemSubtype)) {
                    this.items.RemoveAt(i);
                    MessageQueue.Invoke(InventoryEvent, this, new InventoryEventArgs(InventoryEventType.ItemRemoved, this,
                        itemSubtype, item.Quantity, item.Level));
                }
            }
        }

        public void AddItems(ItemMold[] itemData) {
            // A null array returns with no event.
            if (itemData == null) return;

            foreach (ItemMold itemMold in itemData) {
                AddItemInternal(itemMold);
            }

            // Raised once for the whole batch, even when the array is empty.
            MessageQueue.Invoke(InventoryEvent, this, new InventoryEventArgs(InventoryEventType.InventoryInit, this));
        }

        /// <summary>
        /// Sums across all levels: stacks of 2 at level 0 and 3 at level 1 give 5.
        /// </summary>
        public int Quantity(string subtype) {
            int quantity = 0;
            foreach (Item item in items) {
                if (item.Subtype.Equals(subtype)) {
                    quantity += item.Quantity;
                }
            }

            return quantity;
        }

        /// <summary>
        /// Counts every level, whereas TakeItem draws from a single level.
        /// </summary>
        public bool HasItem(string subtype, int quantity) {
            return Quantity(subtype) >= quantity;
        }

        public bool HasItem(string subtype) {
            if (subtype == null) {
                throw new ArgumentNullException("Subtype cannot be null");
            }
            foreach (Item item in items) {
                if (item.Subtype.Equals(subtype)) {
                    return true;
                }
            }
            return false;
        }

        public List<Item> GetAll(string subtype) {
            List<Item> allItems = new List<Item>();
            foreach (Item item in items) {
                if (item.Subtype.Equals(subtype)) {
                    allItems.Add(item);
                }
            }

            return allItems;
        }

        /// <summary>
        /// Returns the first stack of the subtype in list order, at any level.
        /// </summary>
        public Item Get(string subtype) {
            foreach (Item item in items) {
                if (item.Subtype.Equals(subtype)) {
                    return item;
                }
            }
            return null;
        }

        public Item Get(string subtype, int level) {
            foreach (Item item in items) {
                if (item.Subtype.Equals(subtype) && item.Level == level) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the current player's inventory for items whose category subtype is
        /// "category_gear".
        /// </summary>
        public List<Item> GetAllGearItems() {
            Player player = Player.GetCurrentPlayer();
            List<Item> gearItems = new List<Item>();
            for (int i = 0; i < player.Inventory.items.Count; i++) {
                if (player.Inventory.items[i].Category.Subtype == "category_gear") {
                    gearItems.Add(player.Inventory.items[i]);
                }
            }

            return gearItems;
        }

        /// <summary>
        /// Adds each matching stack once per unit of its quantity, so a stack of 3 appears three
        /// times as the same object.
        /// </summary>
        public List<Item> GetGearItemsBySlotSubstype(string slotSubstype) {
            List<Item> gearItems = GetAllGearItems();
            List<Item> slotsGearItems = new List<Item>();
            for (int i = 0; i < gearItems.Count; i++) {
                if (gearItems[i].Slot.Subtype == slotSubstype) {
                    for (int j = 0; j < gearItems[i].Quantity; j++) {
                        slotsGearItems.Add(gearItems[i]);
                    }
                }
            }

            return slotsGearItems;
        }

        /// <summary>
        /// In-place insertion sort with the highest rarity first. Equal rarities keep their order
        /// because only strictly lower entries are shifted. For example, rarities [1,3,2] become
        /// [3,2,1]. Returns the same list it was given.
        /// </summary>
        public List<Item> SortItemsByRarity(List<Item> items) {
            for (int i = 1; i < items.Count; i++) {
                long rarity = items[i].Rarity;
                Item item = items[i];
                int index = i - 1;

                while (index >= 0 && items[index].Rarity < rarity) {
                    items[index + 1] = items[index];
                    index = index - 1;
                }
                items[index + 1] = item;
            }
            return items;
        }

        /// <summary>
        /// A read-only view over the live list, so it reflects later changes.
        /// </summary>
        public ReadOnlyCollection<Item> GetItems() {
            return this.items.AsReadOnly();
        }

        /// <summary>
        /// Counts total units across all stacks, not the number of stacks.
        /// </summary>
        public int GetItemCount() {
            int count = 0;
            foreach (Item item in items) {
                count += item.Quantity;
            }
            return count;
        }

        /// <summary>
        /// Checks only the first stack found for the subtype, whatever its level.
        /// </summary>
        public bool CanSubtract(string subtype, long quantity) {
            Item item = Get(subtype);
            return item != null ? item.Quantity >= quantity : false;
        }

        /// <summary>
        /// Requires this inventory to hold the subtype. It then takes from the current player's
        /// inventory at level 0, with the quantity cast to int.
        /// </summary>
        public void Subtract(string subtype, long quantity) {
            Item item = Get(subtype);
            if (item == null) {
                throw new ArgumentNullException("No currency can be subtracted.");
            }
            Player.GetCurrentPlayer().Inventory.TakeItem(subtype, (int) quantity);
        }

        public void Add(string subtype, long quantity) {
            Item item = Get(subtype);
            if (subtype == null) {
                throw new ArgumentNullException("No currency can be added.");
            }
            Player.GetCurrentPlayer().Inventory.AddItem(subtype, (int) quantity);
        }

        /// <summary>
        /// Adds at level 0 to the current player's inventory; the item's own level is not passed
        /// on.
        /// </summary>
        public void Add(Item item) {
            if (item == null) {
                throw new ArgumentNullException("No currency can be added.");
            }
            Player.GetCurrentPlayer().Inventory.AddItem(item.Subtype, item.Quantity);
        }
    }
}
