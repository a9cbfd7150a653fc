using System;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.UI;

// Used to handle player interaction with items added to inventory.
// When we add an item to the inventory it will get flagged as a new item
// which we can then check against when handling visuals.
public class InventoryItemHandler
{
	/// <summary>
	/// An entry marks one (subtype, level) pair as still new; the same subtype at another level is
	/// tracked separately.
	/// </summary>
	private struct ItemSeenState
	{
		public string subtype;
		public int level;

		public ItemSeenState(string subtype, int level)
		{
			this.subtype = subtype;
			this.level = level;
		}
	}

	/// <summary>
	/// AddNewItem never adds a duplicate pair, so this list holds each pair at most once.
	/// </summary>
	private List<ItemSeenState> itemStates = new List<ItemSeenState>();

	public void Init()
	{
		Player.GetCurrentPlayer().Inventory.InventoryEvent += OnInventoryEvent;
	}

	/// <summary>
	/// The cast assumes every InventoryEvent carries InventoryEventArgs; any other args would give
	/// a null reference on the next line.
	/// </summary>
	private void OnInventoryEvent(object sender, EventArgs e)
	{
		InventoryEventArgs args = e as InventoryEventArgs;
		Inventory inventory = args.inventory;

		string subtype = args.GetItemSubtype();
		int level = args.GetItemLevel();

		// Every event type other than ItemAdded counts as a removal. The pair loses its new flag
		// only once the inventory no longer holds any of it.
		if (args.eventType == InventoryEventType.ItemAdded)
		{
			// Ensure the item was actually added to the inventory
			if (inventory.HasItem(subtype, level))
			{
				AddNewItem(subtype, level);
			}
		}
		else
		{
			// Remove any item state as it is no longer in the inventory
			if (!inventory.HasItem(subtype, level))
			{
				ItemSeen(subtype, level);
			}
		}
	}

	// Check if we are tracking an item with this subtype and level
	private bool Contains(string subtype, int level)
	{
		foreach (ItemSeenState state in itemStates)
		{
			if (state.subtype == subtype && state.level == level)
			{
				return true;
			}
		}

		return false;
	}

	private void Add(string subtype, int level)
	{
		itemStates.Add(new ItemSeenState(subtype, level));
	}

	private void Remove(string subtype, int level)
	{
		// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
		for (int i = itemStates.Count - 1; i >= 0; i--)
		{
			ItemSeenState state = itemStates[i];
			if (state.subtype == subtype && state.level == level)
			{
				itemStates.RemoveAt(i);
			}
		}
	}

	// Marks item as seen so it is no longer treated as new
	public void ItemSeen(string subtype, int level)
	{
		// Marking a pair that is not tracked does nothing.
		if (Contains(subtype, level))
		{
			Remove(subtype, level);
		}
	}

	// Adds new item into internal struct if it doesn't exist
	public void AddNewItem(string subtype, int level)
	{
		if (!Contains(subtype, level))
		{
			Add(subtype, level);
		}
	}

	// Used by various ui elements to figure out if this is a new item
	public bool IsNewItem(string subtype, int level)
	{
		return Contains(subtype, level);
	}
}
