/// <summary>
/// Names the main shop tabs from Speedup (0) to Crafting (9). None is 10, so
/// default(MainShopCategoryType) is Speedup, not None.
/// </summary>
public enum MainShopCategoryType
{
	Speedup,
	Resource,
	Buff,
	Hero,
	Special,
	War,
	Components,
	Bundle,
	Gear,
	Crafting,
	None
}
