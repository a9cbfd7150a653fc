/// <summary>
/// Hero armory categories: four gear slots plus crafting components.
/// </summary>
public enum HeroArmoryCategoryType
{
    Helmet,
	Chest,
	Weapon,
	Boots,
	CraftingComponent
}
