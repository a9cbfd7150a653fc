/*
 * Reports an inventory change and can name the single item involved. The short constructor sets
 * itemSubtype to null and both quantity and level to 0. Handlers therefore see null and zeros when
 * no item details were given.
 */
using System;
using MeltaTro.Data;

public class InventoryEventArgs : EventArgs
{
	public readonly InventoryEventType eventType;
	public readonly Inventory inventory;

	private string itemSubtype;
	private int itemLevel;
	private int itemQuantity;
	
	public InventoryEventArgs(InventoryEventType eventType, Inventory inventory)
	{
		this.eventType = eventType;
		this.inventory = inventory;

		itemSubtype = null;
		itemQuantity = 0;
		itemLevel = 0;
	}
	
	/// <summary>
	/// The parameters come in the order quantity, then level, while the fields are declared level
	/// first. Positional calls that follow the field order would swap the two values with no error.
	/// </summary>
	public InventoryEventArgs(InventoryEventType eventType, Inventory inventory, string itemSubtype, int itemQuantity, int itemLevel)
	{
		this.eventType = eventType;
		this.inventory = inventory;
		this.itemSubtype = itemSubtype;
		this.itemQuantity = itemQuantity;
		this.itemLevel = itemLevel;
	}

	public string GetItemSubtype()
	{
		return itemSubtype;
	}

	public int GetItemQuantity()
	{
		return itemQuantity;
	}

	public int GetItemLevel()
	{
		return itemLevel;
	}
}
