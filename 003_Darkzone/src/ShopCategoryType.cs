/// <summary>
/// The shop item categories. EnumUtils maps each to and from its item category subtype.
/// </summary>
public enum ShopCategoryType
{
	Speedup,
	HeroXp,
	HeroXpBoosts,
	Currency,
	CurrencyBoosts,
	Shields,
	VipTime,
	VipPoints,
	Misc,
	Teleports,
	QuestResets,
	Radar,
	FakeArmy,
	CombatBoosts,
	MarchItems,
	GatheringBuffs,
	CoreUpgrades,
	Chests,
	Icon,
	Rename,
	HeroRename,
	Highspin,
	Reset,
	Mov,
	Recall,
	Gear,
	Crafting,
	HeroEnergy,
	Other,
	Display_Alliance,
	Display_Shards,
	Undefined
}
