/// <summary>
/// Lists every item kind as an int-backed enum numbered from 0 in declaration order, so Boost_3m is
/// 0 and Bundle_SwarmCrate is 161. Names pair a group prefix such as Boost, Currency2, VIPTime,
/// Crafting, Gear_Core or Bundle with an optional suffix. Members of one group share a range of
/// values only where they sit together in the list. If these numbers are stored or exchanged
/// anywhere, adding a member anywhere but the end renumbers every later member.
/// </summary>
public enum ItemType
{
	Boost_3m,
	Boost_15m,
	Boost_1h,
	Boost_3h,
	Boost_8h,
	Boost_15h,
	Boost_1d,
	Boost_3d,
	Boost_10d,
	Currency2_7k,
	Currency2_30k,
	Currency2_90k,
	Currency2_250k,
	Currency2_600k,
	Currency3_30k,
	Currency3_150k,
	Currency3_500k,
	Currency3_2m,
	Currency3_6m,
	Currency4_30k,
	Currency4_150k,
	Currency4_500k,
	Currency4_2m,
	Currency4_6m,
	Currency5_30k,
	Currency5_150k,
	Currency5_500k,
	Currency5_2m,
	Currency5_6m,
	Currency6_30k,
	Currency6_150k,
	Currency6_500k,
	Currency6_2m,
	Currency6_6m,
	Currency7_3k,
	Currency7_15k,
	Currency7_50k,
	Currency7_200k,
	Currency7_600k,
	Boost_Currency3_1d,
	Boost_Currency3_7d,
	Boost_Currency4_1d,
	Boost_Currency4_7d,
	Boost_Currency5_1d,
	Boost_Currency5_7d,
	Boost_Currency6_1d,
	Boost_Currency6_7d,
	Boost_Currency7_1d,
	Boost_Currency7_7d,
	HeroXP_5k,
	HeroXP_20k,
	HeroXP_100k,
	HeroXP_500k,
	Boost_HeroXP_6h,
	Boost_HeroXP_12h,
	Boost_HeroXP_1d,
	Shield_8h,
	Shield_1d,
	Shield_3d,
	AntiScout_1d,
	AntiScout_7d,
	FakeArmy_8h,
	VIPTime_30m,
	VIPTime_1h,
	VIPTime_2h,
	VIPTime_1d,
	VIPTime_7d,
	VIPTime_30d,
	VIPPoints_150,
	VIPPoints_300,
	VIPPoints_1000,
	VIPPoints_5000,
	NewMissions_Category1,
	NewMissions_Category2,
	CityTeleport_Newbie,
	CityTeleport,
	CityTeleport_Random,
	CityRelocate,
	CityRelocate_Newbie,
	Boost_March_25PercentSpeed,
	Boost_March_50PercentSpeed,
	Boost_March_25PercentCapacity,
	Boost_March_50PercentCapacity,
	Boost_Combat_Attack_12h,
	Boost_Combat_Attack_1d,
	Boost_Combat_Defense_12h,
	Boost_Combat_Defense_1d,
	Boost_MarchGather_24h,
	Boost_MarchGather_7d,
	PlayerRename,
	AllianceRename,
	HeroRename,
	HeroSkillReset,
	HeroMonsterSkillReset,
	HeroIcon,
	CarrierChange,
	StructureMove,
	MobileOutpostVehicle,
	MarchRecall,
	HighSpin,
	Core_NeutroniumCrystal,
	Core_AlienPowerCore,
	Core_AlienComponent,
	Core_AlienArmor,
	Core_DataDisk,
	Core_Classified_Document,
	Armory_Blueprints,
	Bundle_BasicSpeedupChest,
	Bundle_SpeedupChest,
	Bundle_ExpertSpeedupChest,
	Bundle_BasicResourceChest,
	Bundle_ResourceChest,
	Bundle_ExpertResourceChest,
	Bundle_BasicExperienceChest,
	Bundle_ExpertExperienceChest,
	Bundle_BasicDefenseChest,
	Bundle_DefenseChest,
	Bundle_ExpertDefenseChest,
	Bundle_ExpertChest,
	Bundle_BasicAttackChest,
	Bundle_AttackChest,
	Bundle_ExpertAttackChest,
	Bundle_EscapeChest,
	Bundle_ShieldChest,
	Bundle_PowerCores,
	Bundle_AlienComponents,
	Bundle_AlienArmor,
	Bundle_DataDisks,
	Bundle_ClassifiedDocuments,
	Player_Move_Pack,
	Player_Returning_Pack,
	/// <summary>
	/// VIPTime_6h sits apart from the other VIPTime members and has the value 131. Any range check
	/// over the VIPTime group has to list it on its own.
	/// </summary>
	VIPTime_6h,
	/// <summary>
	/// From here down, members continue from 132 with crafting materials, gear cores, hero energy
	/// and three more bundles. Bundle_SwarmCrate ends the list at 161.
	/// </summary>
	Crafting_BallisticPlates,
	Crafting_KevlarFiber,
	Crafting_Ceramics,
	Crafting_Titanium,
	Crafting_DoronPlate,
	Crafting_CarbonFiber,
	Crafting_Plastic,
	Crafting_DurableFabric,
	Crafting_Leather,
	Crafting_Rubber,
	Crafting_SyntheticFiber,
	Crafting_Gunpowder,
	Crafting_Shells,
	Crafting_Scope,
	Crafting_Silencer,
	Crafting_Grip,
	Crafting_Magazine,
	Crafting_Gunmetal,
	Crafting_ChromeAlloy,
	Crafting_Steel,
	Gear_Core_Helmet,
	Gear_Core_Chest,
	Gear_Core_Gun,
	Gear_Core_Boots,
	HeroEnergy_100,
	HeroEnergy_500,
	HeroEnergy_1000,
	Bundle_ArmoryBlueprints,
	Bundle_ArmoryCrate,
	Bundle_SwarmCrate
}
