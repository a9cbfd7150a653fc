public enum InventoryEventType
{
    /// <summary>
    /// InventoryInit is 0, so a default InventoryEventType is InventoryInit.
    /// </summary>
    InventoryInit,

    /// <summary>
    /// Occurs when an item is added to the inventory
    /// </summary>
    ItemAdded,

    /// <summary>
    /// Occurs when an item is removed from the inventory
    /// </summary>
    ItemRemoved,
}
