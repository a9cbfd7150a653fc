/*
 * Turns an item type into the translated description text that the game shows for it. Each public
 * constant is a localization key whose value is the same as its own name, and its Translate
 * attribute holds an English sentence for that key. The constructor fills a private dictionary
 * that maps each handled ItemType to one of these keys, and several item types share a key. Get
 * looks the item type up in that dictionary. On a hit it passes the key to
 * LanguageContext.GetScriptLanguageEntry and returns the result; on a miss it returns null. Only
 * the constructor writes to the dictionary, so an instance is ready to use as soon as it is built.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// The class has no static state except its constants. Every new instance runs more than 150 Add
/// calls to build its own description map, so code that creates instances often repeats that work
/// each time.
/// </summary>
public class ItemDescriptions
{
    /// <summary>
    /// Keys for the timer boosts, from 3 minutes to 10 days. As with every constant here, the value
    /// is the key string that gets looked up, and the field name is only how code refers to it.
    /// Because these are const fields, referencing code has the string compiled into it, so
    /// changing a value only takes effect in callers after they are rebuilt. The constructor pairs
    /// these nine keys one to one with Boost_3m through Boost_10d.
    /// </summary>
    [Translate("Advances the progress of any timer by 3 minutes.", false)]
    public const string item_boost_3_min_description = "item_boost_3_min_description";
    [Translate("Advances the progress of any timer by 15 minutes.", false)]
    public const string item_boost_15_min_description = "item_boost_15_min_description";
    [Translate("Advances the progress of any timer by 1 hour.", false)]
    public const string item_boost_1_hour_description = "item_boost_1_hour_description";
    [Translate("Advances the progress of any timer by 3 hours.", false)]
    public const string item_boost_3_hour_description = "item_boost_3_hour_description";
    [Translate("Advances the progress of any timer by 8 hours.", false)]
    public const string item_boost_8_hour_description = "item_boost_8_hour_description";
    [Translate("Advances the progress of any timer by 15 hours.", false)]
    public const string item_boost_15_hour_description = "item_boost_15_hour_description";
    [Translate("Advances the progress of any timer by 1 day.", false)]
    public const string item_boost_1_day_description = "item_boost_1_day_description";
    [Translate("Advances the progress of any timer by 3 days.", false)]
    public const string item_boost_3_day_description = "item_boost_3_day_description";
    [Translate("Advances the progress of any timer by 10 days.", false)]
    public const string item_boost_10_day_description = "item_boost_10_day_description";
    /// <summary>
    /// Keys for the Den Chips pouches. The size word in the text (small, regular, large, huge,
    /// enormous) rises in step with the amount in the name, from 7k to 600k. The amount itself
    /// appears only in the key name and never in the text. The constructor maps the Currency2_ item
    /// types to these five keys.
    /// </summary>
    [Translate("A small pouch containing Den Chips.", false)]
    public const string item_den_chips_7k_description = "item_den_chips_7k_description";
    [Translate("A regular pouch containing Den Chips.", false)]
    public const string item_den_chips_30k_description = "item_den_chips_30k_description";
    [Translate("A large pouch containing Den Chips.", false)]
    public const string item_den_chips_90k_description = "item_den_chips_90k_description";
    [Translate("A huge pouch containing Den Chips.", false)]
    public const string item_den_chips_250k_description = "item_den_chips_250k_description";
    [Translate("An enormous pouch containing Den Chips.", false)]
    public const string item_den_chips_600k_description = "item_den_chips_600k_description";
    /// <summary>
    /// Keys for the Tech crates, using the same five size words as the pouches, for 30k up to 6m.
    /// The constructor maps the Currency3_ item types to them, so the digit after Currency chooses
    /// the resource.
    /// </summary>
    [Translate("A small crate containing Tech.", false)]
    public const string item_tech_30k_description = "item_tech_30k_description";
    [Translate("A regular crate containing Tech.", false)]
    public const string item_tech_150k_description = "item_tech_150k_description";
    [Translate("A large crate containing Tech.", false)]
    public const string item_tech_500k_description = "item_tech_500k_description";
    [Translate("A huge crate containing Tech.", false)]
    public const string item_tech_2m_description = "item_tech_2m_description";
    [Translate("An enormous crate containing Tech.", false)]
    public const string item_tech_6m_description = "item_tech_6m_description";
    /// <summary>
    /// Keys for the Food baskets, following the same five-step pattern from 30k to 6m. The
    /// constructor maps the Currency4_ item types to them.
    /// </summary>
    [Translate("A small basket containing Food.", false)]
    public const string item_food_30k_description = "item_food_30k_description";
    [Translate("A regular basket containing Food.", false)]
    public const string item_food_150k_description = "item_food_150k_description";
    [Translate("A large basket containing Food.", false)]
    public const string item_food_500k_description = "item_food_500k_description";
    [Translate("A huge basket containing Food.", false)]
    public const string item_food_2m_description = "item_food_2m_description";
    [Translate("An enormous basket containing Food.", false)]
    public const string item_food_6m_description = "item_food_6m_description";
    /// <summary>
    /// Keys for the Oil barrels, 30k to 6m, in the same five steps. The constructor maps the
    /// Currency5_ item types to them.
    /// </summary>
    [Translate("A small barrel containing Oil.", false)]
    public const string item_oil_30k_description = "item_oil_30k_description";
    [Translate("A regular barrel containing Oil.", false)]
    public const string item_oil_150k_description = "item_oil_150k_description";
    [Translate("A large barrel containing Oil.", false)]
    public const string item_oil_500k_description = "item_oil_500k_description";
    [Translate("A huge barrel containing Oil.", false)]
    public const string item_oil_2m_description = "item_oil_2m_description";
    [Translate("An enormous barrel containing Oil.", false)]
    public const string item_oil_6m_description = "item_oil_6m_description";
    /// <summary>
    /// Keys for the Alloy crates, 30k to 6m, in the same five steps. The constructor maps the
    /// Currency6_ item types to them.
    /// </summary>
    [Translate("A small crate containing Alloy.", false)]
    public const string item_alloy_30k_description = "item_alloy_30k_description";
    [Translate("A regular crate containing Alloy.", false)]
    public const string item_alloy_150k_description = "item_alloy_150k_description";
    [Translate("A large crate containing Alloy.", false)]
    public const string item_alloy_500k_description = "item_alloy_500k_description";
    [Translate("A huge crate containing Alloy.", false)]
    public const string item_alloy_2m_description = "item_alloy_2m_description";
    [Translate("An enormous crate containing Alloy.", false)]
    public const string item_alloy_6m_description = "item_alloy_6m_description";
    /// <summary>
    /// Keys for the Neutronium crates. They use smaller amounts than the other resources, 3k to
    /// 600k, but the same five size words. The constructor maps the Currency7_ item types to them.
    /// </summary>
    [Translate("A small crate containing Neutronium.", false)]
    public const string item_neutronium_3k_description = "item_neutronium_3k_description";
    [Translate("A regular crate containing Neutronium.", false)]
    public const string item_neutronium_15k_description = "item_neutronium_15k_description";
    [Translate("A large crate containing Neutronium.", false)]
    public const string item_neutronium_50k_description = "item_neutronium_50k_description";
    [Translate("A huge crate containing Neutronium.", false)]
    public const string item_neutronium_200k_description = "item_neutronium_200k_description";
    [Translate("An enormous crate containing Neutronium.", false)]
    public const string item_neutronium_600k_description = "item_neutronium_600k_description";
    /// <summary>
    /// One key shared by four item types: Core_NeutroniumCrystal, Core_AlienPowerCore,
    /// Core_AlienComponent and Core_AlienArmor. Editing this text changes the description of all
    /// four, and Get cannot tell them apart by their text.
    /// </summary>
    [Translate("An alien object used to improve structures and research.", false)]
    public const string item_alien_component_description = "item_alien_component_description";
    /// <summary>
    /// One key shared by Core_DataDisk, Core_Classified_Document and Armory_Blueprints. Editing
    /// this text changes all three descriptions together.
    /// </summary>
    [Translate("Documents and data that can be used to improve structures and research.", false)]
    public const string item_human_component_description = "item_human_component_description";
    /// <summary>
    /// Keys for the combat boosts, attack and defense, each for 12 hours or 1 day. They map to the
    /// four Boost_Combat_ item types. The texts give no percentage, only the duration.
    /// </summary>
    [Translate("Increases your offensive capability for 12 hours.", false)]
    public const string item_attack_boost_12_hours_description = "item_attack_boost_12_hours_description";
    [Translate("Increases your offensive capability for 1 day.", false)]
    public const string item_attack_boost_1_day_description = "item_attack_boost_1_day_description";
    [Translate("Increases your defensive capability for 12 hours.", false)]
    public const string item_defense_boost_12_hours_description = "item_defense_boost_12_hours_description";
    [Translate("Increases your defensive capability for 1 day.", false)]
    public const string item_defense_boost_1_day_description = "item_defense_boost_1_day_description";
    /// <summary>
    /// Keys for the 50% Facility generation boosts, with a 1-day and a 7-day key for each of the
    /// five resources. They are mapped from Boost_Currency3 through Boost_Currency7, using the same
    /// digit-to-resource numbering as the currency packs. The 50% figure lives only in the text and
    /// the key name, and nothing in this class applies it.
    /// </summary>
    [Translate("Increases Tech generated by your Facility by 50% for 1 day.", false)]
    public const string item_tech_50_percent_generation_boost_1_day_description = "item_tech_50_percent_generation_boost_1_day_description";
    [Translate("Increases Tech generated by your Facility by 50% for 7 days.", false)]
    public const string item_tech_50_percent_generation_boost_7_day_description = "item_tech_50_percent_generation_boost_7_day_description";
    [Translate("Increases Food generated by your Facility by 50% for 1 day.", false)]
    public const string item_food_50_percent_generation_boost_1_day_description = "item_food_50_percent_generation_boost_1_day_description";
    [Translate("Increases Food generated by your Facility by 50% for 7 days.", false)]
    public const string item_food_50_percent_generation_boost_7_day_description = "item_food_50_percent_generation_boost_7_day_description";
    [Translate("Increases Oil generated by your Facility by 50% for 1 day.", false)]
    public const string item_oil_50_percent_generation_boost_1_day_description = "item_oil_50_percent_generation_boost_1_day_description";
    [Translate("Increases Oil generated by your Facility by 50% for 7 days.", false)]
    public const string item_oil_50_percent_generation_boost_7_day_description = "item_oil_50_percent_generation_boost_7_day_description";
    [Translate("Increases Alloy generated by your Facility by 50% for 1 day.", false)]
    public const string item_alloy_50_percent_generation_boost_1_day_description = "item_alloy_50_percent_generation_boost_1_day_description";
    [Translate("Increases Alloy generated by your Facility by 50% for 7 days.", false)]
    public const string item_alloy_50_percent_generation_boost_7_day_description = "item_alloy_50_percent_generation_boost_7_day_description";
    [Translate("Increases Neutronium generated by your Facility by 50% for 1 day.", false)]
    public const string item_neutronium_50_percent_generation_boost_1_day_description = "item_neutronium_50_percent_generation_boost_1_day_description";
    [Translate("Increases Neutronium generated by your Facility by 50% for 7 days.", false)]
    public const string item_neutronium_50_percent_generation_boost_7_day_description = "item_neutronium_50_percent_generation_boost_7_day_description";
    /// <summary>
    /// Keys for the deployment gathering boosts. The constructor pairs the 1-day key with
    /// Boost_MarchGather_24h, so 24h in the item type and 1_day in the key name describe the same
    /// item.
    /// </summary>
    [Translate("Increases the gathering speed of deployments by 50% for 1 day.", false)]
    public const string item_deployment_50_percent_gathering_boost_1_day_description = "item_deployment_50_percent_gathering_boost_1_day_description";
    [Translate("Increases the gathering speed of deployments by 50% for 7 days.", false)]
    public const string item_deployment_50_percent_gathering_boost_7_day_description = "item_deployment_50_percent_gathering_boost_7_day_description";
    /// <summary>
    /// Keys for the one-way speed boosts and the capacity boosts. The constructor maps the
    /// Boost_March_…Capacity item types to the size_boost keys, so the key name says size while the
    /// item type and the text say capacity.
    /// </summary>
    [Translate("Increases a deployment's speed by 25% in one direction.", false)]
    public const string item_deployment_25_percent_speed_boost_description = "item_deployment_25_percent_speed_boost_description";
    [Translate("Increases a deployment's speed by 50% in one direction.", false)]
    public const string item_deployment_50_percent_speed_boost_description = "item_deployment_50_percent_speed_boost_description";
    [Translate("Increases a deployment's capacity by 25%.", false)]
    public const string item_deployment_25_percent_size_boost_description = "item_deployment_25_percent_size_boost_description";
    [Translate("Increases a deployment's capacity by 50%.", false)]
    public const string item_deployment_50_percent_size_boost_description = "item_deployment_50_percent_size_boost_description";
    /// <summary>
    /// Key for MarchRecall. The text is the only place here where "march" is called a deployment.
    /// </summary>
    [Translate("Recalls a deployment.", false)]
    public const string item_deployment_recall_description = "item_deployment_recall_description";
    /// <summary>
    /// Keys for the fixed hero experience grants, 5k to 500k, mapped from HeroXP_5k through
    /// HeroXP_500k. The amounts are written with thousands separators in the text.
    /// </summary>
    [Translate("Grants your hero 5,000 experience.", false)]
    public const string item_hero_xp_5k_description = "item_hero_xp_5k_description";
    [Translate("Grants your hero 20,000 experience.", false)]
    public const string item_hero_xp_20k_description = "item_hero_xp_20k_description";
    [Translate("Grants your hero 100,000 experience.", false)]
    public const string item_hero_xp_100k_description = "item_hero_xp_100k_description";
    [Translate("Grants your hero 500,000 experience.", false)]
    public const string item_hero_xp_500k_description = "item_hero_xp_500k_description";
    /// <summary>
    /// Keys for the hero experience gain boosts. All three give 25%, and only the duration differs
    /// (6 hours, 12 hours, 1 day). They map to the Boost_HeroXP_ item types.
    /// </summary>
    [Translate("Increases your hero's experience gain by 25% for 6 hours.", false)]
    public const string item_hero_xp_6_hour_boost_description = "item_hero_xp_6_hour_boost_description";
    [Translate("Increases your hero's experience gain by 25% for 12 hours.", false)]
    public const string item_hero_xp_12_hour_boost_description = "item_hero_xp_12_hour_boost_description";
    [Translate("Increases your hero's experience gain by 25% for 1 day.", false)]
    public const string item_hero_xp_1_day_boost_description = "item_hero_xp_1_day_boost_description";
    /// <summary>
    /// Keys for the one-time hero actions. The constructor maps HeroIcon to the avatar key and
    /// HeroRename to the name change key.
    /// </summary>
    [Translate("Allows you to change your hero's avatar.", false)]
    public const string item_hero_avatar_change_description = "item_hero_avatar_change_description";
    [Translate("Allows you to rename your hero.", false)]
    public const string item_hero_name_change_description = "item_hero_name_change_description";
    [Translate("Allows you to reset your hero's skills.", false)]
    public const string item_hero_skill_reset_description = "item_hero_skill_reset_description";
    /// <summary>
    /// The key name and the item type HeroMonsterSkillReset say monster, while the text says
    /// invader skills. Searching for either word finds only half of the link.
    /// </summary>
    [Translate("Allows you to reset your hero's invader skills.", false)]
    public const string item_hero_monster_skill_reset_description = "item_hero_monster_skill_reset_description";
    /// <summary>
    /// Keys for the hero energy grants of 100, 500 and 1000. Unlike the experience texts, these
    /// amounts have no thousands separator.
    /// </summary>
    [Translate("Grants your hero 100 energy.", false)]
    public const string item_hero_energy_100_description = "item_hero_energy_100_description";
    [Translate("Grants your hero 500 energy.", false)]
    public const string item_hero_energy_500_description = "item_hero_energy_500_description";
    [Translate("Grants your hero 1000 energy.", false)]
    public const string item_hero_energy_1000_description = "item_hero_energy_1000_description";
    /// <summary>
    /// Key for MobileOutpostVehicle. The text speaks of building an outpost rather than of a
    /// vehicle.
    /// </summary>
    [Translate("Allows you to build an outpost.", false)]
    public const string item_mobile_outpost_vehicle_description = "item_mobile_outpost_vehicle_description";
    /// <summary>
    /// Keys for the attack shields on the Facility, lasting 8 hours, 1 day or 3 days. They map to
    /// Shield_8h, Shield_1d and Shield_3d.
    /// </summary>
    [Translate("Prevents attacks on your Facility for 8 hours.", false)]
    public const string item_shield_8_hour_description = "item_shield_8_hour_description";
    [Translate("Prevents attacks on your Facility for 1 day.", false)]
    public const string item_shield_1_day_description = "item_shield_1_day_description";
    [Translate("Prevents attacks on your Facility for 3 days.", false)]
    public const string item_shield_3_day_description = "item_shield_3_day_description";
    /// <summary>
    /// Keys for the anti-scouting protection, 1 day and 7 days, mapped from AntiScout_1d and
    /// AntiScout_7d.
    /// </summary>
    [Translate("Shields your Facility from Scouting for 1 day.", false)]
    public const string item_anti_scout_1_day_description = "item_anti_scout_1_day_description";
    [Translate("Shields your Facility from Scouting for 7 days.", false)]
    public const string item_anti_scout_7_day_description = "item_anti_scout_7_day_description";
    /// <summary>
    /// Key for FakeArmy_8h. This is the only fake army duration that has a key.
    /// </summary>
    [Translate("Exaggerates your troop total to enemy scouts for 8 hours.", false)]
    public const string item_fake_army_8_hour_description = "item_fake_army_8_hour_description";
    /// <summary>
    /// Keys for the VIP point grants of 150, 300, 1000 and 5000, each mapped one to one from the
    /// matching VIPPoints_ item type.
    /// </summary>
    [Translate("Grants 150 VIP Points.", false)]
    public const string item_vip_points_150_description = "item_vip_points_150_description";
    [Translate("Grants 300 VIP Points.", false)]
    public const string item_vip_points_300_description = "item_vip_points_300_description";
    [Translate("Grants 1000 VIP Points.", false)]
    public const string item_vip_points_1000_description = "item_vip_points_1000_description";
    [Translate("Grants 5000 VIP Points.", false)]
    public const string item_vip_points_5000_description = "item_vip_points_5000_description";
    /// <summary>
    /// Keys for the timed VIP status items, from 30 minutes to 30 days. Unlike most other texts,
    /// these capitalize the time unit.
    /// </summary>
    [Translate("Grants VIP status for 30 Minutes.", false)]
    public const string item_vip_time_30_minute_description = "item_vip_time_30_minute_description";
    [Translate("Grants VIP status for 1 Hour.", false)]
    public const string item_vip_time_1_hour_description = "item_vip_time_1_hour_description";
    [Translate("Grants VIP status for 2 Hours.", false)]
    public const string item_vip_time_2_hour_description = "item_vip_time_2_hour_description";
    [Translate("Grants VIP status for 6 Hours.", false)]
    public const string item_vip_time_6_hour_description = "item_vip_time_6_hour_description";
    [Translate("Grants VIP status for 1 Day.", false)]
    public const string item_vip_time_1_day_description = "item_vip_time_1_day_description";
    [Translate("Grants VIP status for 7 Days.", false)]
    public const string item_vip_time_7_day_description = "item_vip_time_7_day_description";
    [Translate("Grants VIP status for 30 Days.", false)]
    public const string item_vip_time_30_day_description = "item_vip_time_30_day_description";
    /// <summary>
    /// Keys for the quest refresh items. The constructor maps NewMissions_Category1 to the player
    /// quests key and NewMissions_Category2 to the alliance key, so the category number decides
    /// which text is shown.
    /// </summary>
    [Translate("Gives new daily quests.", false)]
    public const string item_player_mission_refresh_description = "item_player_mission_refresh_description";
    [Translate("Gives new alliance daily quests.", false)]
    public const string item_alliance_refresh_description = "item_alliance_refresh_description";
    /// <summary>
    /// Key for CityTeleport, which moves the Facility to a chosen position on the map.
    /// </summary>
    [Translate("Teleports your Facility to a specified position on the map.", false)]
    public const string item_teleport_city_description = "item_teleport_city_description";
    /// <summary>
    /// Key shared by CityRelocate and CityRelocate_Newbie. Both item types show the same text about
    /// moving to a different region.
    /// </summary>
    [Translate("Transfers your Facility to a different region.", false)]
    public const string item_relocate_city_description = "item_relocate_city_description";
    /// <summary>
    /// Key for CityTeleport_Random. In the constructor it is added before the relocate entries,
    /// although its constant is declared after them. The order of Add calls has no effect on
    /// lookups.
    /// </summary>
    [Translate("Teleports your Facility to a random position.", false)]
    public const string item_random_teleport_city_description = "item_random_teleport_city_description";
    /// <summary>
    /// Keys for renaming the player and renaming the alliance, mapped from PlayerRename and
    /// AllianceRename.
    /// </summary>
    [Translate("Allows you to rename yourself.", false)]
    public const string item_rename_player_description = "item_rename_player_description";
    [Translate("Allows you to rename your alliance.", false)]
    public const string item_rename_alliance_description = "item_rename_alliance_description";
    /// <summary>
    /// Key for CarrierChange. The item type says carrier, while the key and the text say dropship.
    /// </summary>
    [Translate("Changes the type of 1 dropship.", false)]
    public const string item_dropship_type_change_description = "item_dropship_type_change_description";
    /// <summary>
    /// Keys for the speed up chests. Basic maps to small, the plain chest has no size word, and
    /// expert maps to large. The same three tiers are used for the resource, defense and attack
    /// chests.
    /// </summary>
    [Translate("A small chest containing speed up items.", false)]
    public const string item_basic_speedup_chest_description = "item_basic_speedup_chest_description";
    [Translate("A chest containing speed up items.", false)]
    public const string item_speedup_chest_description = "item_speedup_chest_description";
    [Translate("A large chest containing speed up items.", false)]
    public const string item_expert_speedup_chest_description = "item_expert_speedup_chest_description";
    [Translate("A small chest containing resources.", false)]
    public const string item_basic_resource_chest_description = "item_basic_resource_chest_description";
    [Translate("A chest containing resources.", false)]
    public const string item_resource_chest_description = "item_resource_chest_description";
    [Translate("A large chest containing resources.", false)]
    public const string item_expert_resource_chest_description = "item_expert_resource_chest_description";
    /// <summary>
    /// The experience chests have only a basic and an expert key, with no middle tier. They map to
    /// Bundle_BasicExperienceChest and Bundle_ExpertExperienceChest.
    /// </summary>
    [Translate("A small chest containing experience items.", false)]
    public const string item_basic_experience_chest_description = "item_basic_experience_chest_description";
    [Translate("A large chest containing experience items.", false)]
    public const string item_expert_experience_chest_description = "item_expert_experience_chest_description";
    [Translate("A small chest containing defensive items.", false)]
    public const string item_basic_defense_chest_description = "item_basic_defense_chest_description";
    [Translate("A chest containing defensive items.", false)]
    public const string item_defense_chest_description = "item_defense_chest_description";
    [Translate("A large chest containing defensive items.", false)]
    public const string item_expert_defense_chest_description = "item_expert_defense_chest_description";
    [Translate("A small chest containing offensive items.", false)]
    public const string item_basic_attack_chest_description = "item_basic_attack_chest_description";
    [Translate("A chest containing offensive items.", false)]
    public const string item_attack_chest_description = "item_attack_chest_description";
    [Translate("A large chest containing offensive items.", false)]
    public const string item_expert_attack_chest_description = "item_expert_attack_chest_description";
    /// <summary>
    /// Keys for the single-tier escape and shield chests, mapped from Bundle_EscapeChest and
    /// Bundle_ShieldChest.
    /// </summary>
    [Translate("A chest containing items for escaping from enemies.", false)]
    public const string item_escape_chest_description = "item_escape_chest_description";
    [Translate("A chest containing items for protecting your Facility.", false)]
    public const string item_shield_chest_description = "item_shield_chest_description";
    /// <summary>
    /// Key shared by Player_Move_Pack and Player_Returning_Pack. Both packs show the same bonus
    /// items text.
    /// </summary>
    [Translate("A chest containing bonus items and resources.", false)]
    public const string item_return_or_move_chest_description = "item_return_or_move_chest_description";
    /// <summary>
    /// Key for Bundle_ArmoryCrate. The next key, for invasion supplies, is used by
    /// Bundle_SwarmCrate.
    /// </summary>
    [Translate("A chest containing a varied assortment of crafting components.", false)]
    public const string item_armory_supplies_description = "item_armory_supplies_description";
    [Translate("A large invasion chest containing a varied assortment of crafting components.", false)]
    public const string item_invasion_supplies_description = "item_invasion_supplies_description";
    /// <summary>
    /// Key shared by five component bundle item types: power cores, alien components, alien armor,
    /// data disks and classified documents. The count of 25 appears only in this text, and nothing
    /// in this class ties it to an actual quantity.
    /// </summary>
    [Translate("A bundle which contains 25 of this item.", false)]
    public const string item_bundle_component_description = "item_bundle_component_description";
    /// <summary>
    /// Keys for the armor crafting materials, in rarity order basic, uncommon, rare, epic,
    /// augmented. Unlike the other keys, their names begin with crafting_ instead of item_. Which
    /// tier a material shows is decided only by the key it is paired with in the constructor.
    /// </summary>
    [Translate("A basic material used for making armor.", false)]
    public const string crafting_basic_armor_component_description = "crafting_basic_armor_component_description";
    [Translate("An uncommon material used for making armor.", false)]
    public const string crafting_uncommon_armor_component_description = "crafting_uncommon_armor_component_description";
    [Translate("A rare material used for making armor.", false)]
    public const string crafting_rare_armor_component_description = "crafting_rare_armor_component_description";
    [Translate("An epic material used for making armor.", false)]
    public const string crafting_epic_armor_component_description = "crafting_epic_armor_component_description";
    [Translate("An augmented material used for making armor.", false)]
    public const string crafting_augmented_armor_component_description = "crafting_augmented_armor_component_description";
    /// <summary>
    /// Keys for the weapon crafting materials, in the same five rarity tiers as the armor keys.
    /// </summary>
    [Translate("A basic material used for making weapons.", false)]
    public const string crafting_basic_weapon_component_description = "crafting_basic_weapon_component_description";
    [Translate("An uncommon material used for making weapons.", false)]
    public const string crafting_uncommon_weapon_component_description = "crafting_uncommon_weapon_component_description";
    [Translate("A rare material used for making weapons.", false)]
    public const string crafting_rare_weapon_component_description = "crafting_rare_weapon_component_description";
    [Translate("An epic material used for making weapons.", false)]
    public const string crafting_epic_weapon_component_description = "crafting_epic_weapon_component_description";
    [Translate("An augmented material used for making weapons.", false)]
    public const string crafting_augmented_weapon_component_description = "crafting_augmented_weapon_component_description";
    /// <summary>
    /// Keys for the materials that serve both weapons and armor, again in five tiers. In the
    /// constructor, Crafting_Steel is paired with the rare key of this set.
    /// </summary>
    [Translate("A basic material used for making weapons and armor.", false)]
    public const string crafting_basic_general_component_description = "crafting_basic_general_component_description";
    [Translate("An uncommon material used for making weapons and armor.", false)]
    public const string crafting_uncommon_general_component_description = "crafting_uncommon_general_component_description";
    [Translate("A rare material used for making weapons and armor.", false)]
    public const string crafting_rare_general_component_description = "crafting_rare_general_component_description";
    [Translate("An epic material used for making weapons and armor.", false)]
    public const string crafting_epic_general_component_description = "crafting_epic_general_component_description";
    [Translate("An augmented material used for making weapons and armor.", false)]
    public const string crafting_augmented_general_component_description = "crafting_augmented_general_component_description";
    [Translate("A basic helmet, for your head.", false)]
    public const string item_equipment_basic_helmet_description = "item_equipment_basic_helmet_description";
    
    /// <summary>
    /// Built when the instance is created, before the constructor body runs, so the Add calls below
    /// always have a dictionary to fill. It holds localization keys, not display text. Translation
    /// happens on every Get call and is not stored here. It is private and only the constructor
    /// writes to it, so its contents stay fixed after construction.
    /// </summary>
    private Dictionary<ItemType, string> descriptionMap = new Dictionary<ItemType, string> ();
    
    /// <summary>
    /// Dictionary.Add throws ArgumentException when a key is already present. So each ItemType may
    /// appear only once in this body, and a repeated line would make construction fail. Values may
    /// repeat freely, and several groups below share one description key.
    /// </summary>
    public ItemDescriptions ()
    {
        // The timer boosts map one to one, so each duration has its own description.
        descriptionMap.Add(ItemType.Boost_3m, ItemDescriptions.item_boost_3_min_description);
        descriptionMap.Add(ItemType.Boost_15m, ItemDescriptions.item_boost_15_min_description);
        descriptionMap.Add(ItemType.Boost_1h, ItemDescriptions.item_boost_1_hour_description);
        descriptionMap.Add(ItemType.Boost_3h, ItemDescriptions.item_boost_3_hour_description);
        descriptionMap.Add(ItemType.Boost_8h, ItemDescriptions.item_boost_8_hour_description);
        descriptionMap.Add(ItemType.Boost_15h, ItemDescriptions.item_boost_15_hour_description);
        descriptionMap.Add(ItemType.Boost_1d, ItemDescriptions.item_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_3d, ItemDescriptions.item_boost_3_day_description);
        descriptionMap.Add(ItemType.Boost_10d, ItemDescriptions.item_boost_10_day_description);
        
        // The digit after Currency picks the resource: 2 is Den Chips, 3 Tech, 4 Food, 5 Oil, 6
        // Alloy and 7 Neutronium. The suffix picks the size. For example, Currency5_500k leads to
        // item_oil_500k_description, whose English text is "A large barrel containing Oil."
        descriptionMap.Add(ItemType.Currency2_7k, ItemDescriptions.item_den_chips_7k_description);
        descriptionMap.Add(ItemType.Currency2_30k, ItemDescriptions.item_den_chips_30k_description);
        descriptionMap.Add(ItemType.Currency2_90k, ItemDescriptions.item_den_chips_90k_description);
        descriptionMap.Add(ItemType.Currency2_250k, ItemDescriptions.item_den_chips_250k_description);
        descriptionMap.Add(ItemType.Currency2_600k, ItemDescriptions.item_den_chips_600k_description);
        descriptionMap.Add(ItemType.Currency3_30k, ItemDescriptions.item_tech_30k_description);
        descriptionMap.Add(ItemType.Currency3_150k, ItemDescriptions.item_tech_150k_description);
        descriptionMap.Add(ItemType.Currency3_500k, ItemDescriptions.item_tech_500k_description);
        descriptionMap.Add(ItemType.Currency3_2m, ItemDescriptions.item_tech_2m_description);
        descriptionMap.Add(ItemType.Currency3_6m, ItemDescriptions.item_tech_6m_description);
        descriptionMap.Add(ItemType.Currency4_30k, ItemDescriptions.item_food_30k_description);
        descriptionMap.Add(ItemType.Currency4_150k, ItemDescriptions.item_food_150k_description);
        descriptionMap.Add(ItemType.Currency4_500k, ItemDescriptions.item_food_500k_description);
        descriptionMap.Add(ItemType.Currency4_2m, ItemDescriptions.item_food_2m_description);
        descriptionMap.Add(ItemType.Currency4_6m, ItemDescriptions.item_food_6m_description);
        descriptionMap.Add(ItemType.Currency5_30k, ItemDescriptions.item_oil_30k_description);
        descriptionMap.Add(ItemType.Currency5_150k, ItemDescriptions.item_oil_150k_description);
        descriptionMap.Add(ItemType.Currency5_500k, ItemDescriptions.item_oil_500k_description);
        descriptionMap.Add(ItemType.Currency5_2m, ItemDescriptions.item_oil_2m_description);
        descriptionMap.Add(ItemType.Currency5_6m, ItemDescriptions.item_oil_6m_description);
        descriptionMap.Add(ItemType.Currency6_30k, ItemDescriptions.item_alloy_30k_description);
        descriptionMap.Add(ItemType.Currency6_150k, ItemDescriptions.item_alloy_150k_description);
        descriptionMap.Add(ItemType.Currency6_500k, ItemDescriptions.item_alloy_500k_description);
        descriptionMap.Add(ItemType.Currency6_2m, ItemDescriptions.item_alloy_2m_description);
        descriptionMap.Add(ItemType.Currency6_6m, ItemDescriptions.item_alloy_6m_description);
        descriptionMap.Add(ItemType.Currency7_3k, ItemDescriptions.item_neutronium_3k_description);
        descriptionMap.Add(ItemType.Currency7_15k, ItemDescriptions.item_neutronium_15k_description);
        descriptionMap.Add(ItemType.Currency7_50k, ItemDescriptions.item_neutronium_50k_description);
        descriptionMap.Add(ItemType.Currency7_200k, ItemDescriptions.item_neutronium_200k_description);
        descriptionMap.Add(ItemType.Currency7_600k, ItemDescriptions.item_neutronium_600k_description);
        
        // Seven item types share only two keys. The first four get the alien text and the last
        // three get the human documents text. Armory_Blueprints has no Core_ prefix but still
        // shares the human text.
        descriptionMap.Add(ItemType.Core_NeutroniumCrystal, ItemDescriptions.item_alien_component_description);
        descriptionMap.Add(ItemType.Core_AlienPowerCore, ItemDescriptions.item_alien_component_description);
        descriptionMap.Add(ItemType.Core_AlienComponent, ItemDescriptions.item_alien_component_description);
        descriptionMap.Add(ItemType.Core_AlienArmor, ItemDescriptions.item_alien_component_description);
        descriptionMap.Add(ItemType.Core_DataDisk, ItemDescriptions.item_human_component_description);
        descriptionMap.Add(ItemType.Core_Classified_Document, ItemDescriptions.item_human_component_description);
        descriptionMap.Add(ItemType.Armory_Blueprints, ItemDescriptions.item_human_component_description);
        
        // The combat and resource generation boosts each map to their own key. The Currency digit
        // works the same way as in the packs above, so Boost_Currency6_7d leads to the 7-day Alloy
        // key.
        descriptionMap.Add(ItemType.Boost_Combat_Attack_12h, ItemDescriptions.item_attack_boost_12_hours_description);
        descriptionMap.Add(ItemType.Boost_Combat_Attack_1d, ItemDescriptions.item_attack_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_Combat_Defense_12h, ItemDescriptions.item_defense_boost_12_hours_description);
        descriptionMap.Add(ItemType.Boost_Combat_Defense_1d, ItemDescriptions.item_defense_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_Currency3_1d, ItemDescriptions.item_tech_50_percent_generation_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_Currency3_7d, ItemDescriptions.item_tech_50_percent_generation_boost_7_day_description);
        descriptionMap.Add(ItemType.Boost_Currency4_1d, ItemDescriptions.item_food_50_percent_generation_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_Currency4_7d, ItemDescriptions.item_food_50_percent_generation_boost_7_day_description);
        descriptionMap.Add(ItemType.Boost_Currency5_1d, ItemDescriptions.item_oil_50_percent_generation_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_Currency5_7d, ItemDescriptions.item_oil_50_percent_generation_boost_7_day_description);
        descriptionMap.Add(ItemType.Boost_Currency6_1d, ItemDescriptions.item_alloy_50_percent_generation_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_Currency6_7d, ItemDescriptions.item_alloy_50_percent_generation_boost_7_day_description);
        descriptionMap.Add(ItemType.Boost_Currency7_1d, ItemDescriptions.item_neutronium_50_percent_generation_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_Currency7_7d, ItemDescriptions.item_neutronium_50_percent_generation_boost_7_day_description);
        // The 24h item type pairs with the 1_day key. A new gathering duration needs both a new
        // constant and a new line here.
        descriptionMap.Add(ItemType.Boost_MarchGather_24h, ItemDescriptions.item_deployment_50_percent_gathering_boost_1_day_description);
        descriptionMap.Add(ItemType.Boost_MarchGather_7d, ItemDescriptions.item_deployment_50_percent_gathering_boost_7_day_description);
        descriptionMap.Add(ItemType.Boost_March_25PercentSpeed, ItemDescriptions.item_deployment_25_percent_speed_boost_description);
        descriptionMap.Add(ItemType.Boost_March_50PercentSpeed, ItemDescriptions.item_deployment_50_percent_speed_boost_description);
        // Capacity item types use the size_boost keys.
        descriptionMap.Add(ItemType.Boost_March_25PercentCapacity, ItemDescriptions.item_deployment_25_percent_size_boost_description);
        descriptionMap.Add(ItemType.Boost_March_50PercentCapacity, ItemDescriptions.item_deployment_50_percent_size_boost_description);
        descriptionMap.Add(ItemType.MarchRecall, ItemDescriptions.item_deployment_recall_description);
        // The hero experience grants and boosts each map one to one.
        descriptionMap.Add(ItemType.HeroXP_5k, ItemDescriptions.item_hero_xp_5k_description);
        descriptionMap.Add(ItemType.HeroXP_20k, ItemDescriptions.item_hero_xp_20k_description);
        descriptionMap.Add(ItemType.HeroXP_100k, ItemDescriptions.item_hero_xp_100k_description);
        descriptionMap.Add(ItemType.HeroXP_500k, ItemDescriptions.item_hero_xp_500k_description);
        descriptionMap.Add(ItemType.Boost_HeroXP_6h, ItemDescriptions.item_hero_xp_6_hour_boost_description);
        descriptionMap.Add(ItemType.Boost_HeroXP_12h, ItemDescriptions.item_hero_xp_12_hour_boost_description);
        descriptionMap.Add(ItemType.Boost_HeroXP_1d, ItemDescriptions.item_hero_xp_1_day_boost_description);
        // HeroIcon uses the avatar change key. The next line has a space before its parenthesis,
        // which C# ignores.
        descriptionMap.Add(ItemType.HeroIcon, ItemDescriptions.item_hero_avatar_change_description);
        descriptionMap.Add (ItemType.HeroRename, ItemDescriptions.item_hero_name_change_description);
        descriptionMap.Add(ItemType.HeroSkillReset, ItemDescriptions.item_hero_skill_reset_description);
        // HeroMonsterSkillReset uses the monster skill key, whose text says invader.
        descriptionMap.Add(ItemType.HeroMonsterSkillReset, ItemDescriptions.item_hero_monster_skill_reset_description);
        descriptionMap.Add(ItemType.HeroEnergy_100, ItemDescriptions.item_hero_energy_100_description);
        descriptionMap.Add(ItemType.HeroEnergy_500, ItemDescriptions.item_hero_energy_500_description);
        descriptionMap.Add(ItemType.HeroEnergy_1000, ItemDescriptions.item_hero_energy_1000_description);
        descriptionMap.Add(ItemType.MobileOutpostVehicle, ItemDescriptions.item_mobile_outpost_vehicle_description);
        // The shield, anti-scout and fake army items each have their own key and map one to one.
        descriptionMap.Add(ItemType.Shield_8h, ItemDescriptions.item_shield_8_hour_description);
        descriptionMap.Add(ItemType.Shield_1d, ItemDescriptions.item_shield_1_day_description);
        descriptionMap.Add(ItemType.Shield_3d, ItemDescriptions.item_shield_3_day_description);
        descriptionMap.Add(ItemType.AntiScout_1d, ItemDescriptions.item_anti_scout_1_day_description);
        descriptionMap.Add(ItemType.AntiScout_7d, ItemDescriptions.item_anti_scout_7_day_description);
        descriptionMap.Add(ItemType.FakeArmy_8h, ItemDescriptions.item_fake_army_8_hour_description);
        // The VIP point and VIP time items map one to one by amount or duration.
        descriptionMap.Add (ItemType.VIPPoints_150, ItemDescriptions.item_vip_points_150_description);
        descriptionMap.Add(ItemType.VIPPoints_300, ItemDescriptions.item_vip_points_300_description);
        descriptionMap.Add(ItemType.VIPPoints_1000, ItemDescriptions.item_vip_points_1000_description);
        descriptionMap.Add(ItemType.VIPPoints_5000, ItemDescriptions.item_vip_points_5000_description);
        descriptionMap.Add(ItemType.VIPTime_30m, ItemDescriptions.item_vip_time_30_minute_description);
        descriptionMap.Add(ItemType.VIPTime_1h, ItemDescriptions.item_vip_time_1_hour_description);
        descriptionMap.Add(ItemType.VIPTime_2h, ItemDescriptions.item_vip_time_2_hour_description);
        descriptionMap.Add(ItemType.VIPTime_6h, ItemDescriptions.item_vip_time_6_hour_description);
        descriptionMap.Add(ItemType.VIPTime_1d, ItemDescriptions.item_vip_time_1_day_description);
        descriptionMap.Add(ItemType.VIPTime_7d, ItemDescriptions.item_vip_time_7_day_description);
        descriptionMap.Add(ItemType.VIPTime_30d, ItemDescriptions.item_vip_time_30_day_description);
        // Category1 shows the player quests text and Category2 shows the alliance quests text.
        descriptionMap.Add(ItemType.NewMissions_Category1, ItemDescriptions.item_player_mission_refresh_description);
        descriptionMap.Add(ItemType.NewMissions_Category2, ItemDescriptions.item_alliance_refresh_description);
        // The random teleport and the two relocate types follow the chosen-position teleport. Both
        // relocate item types resolve to the same text.
        descriptionMap.Add(ItemType.CityTeleport, ItemDescriptions.item_teleport_city_description);
        descriptionMap.Add(ItemType.CityTeleport_Random, ItemDescriptions.item_random_teleport_city_description);
        descriptionMap.Add(ItemType.CityRelocate, ItemDescriptions.item_relocate_city_description);
        descriptionMap.Add(ItemType.CityRelocate_Newbie, ItemDescriptions.item_relocate_city_description);
        // Player and alliance renaming each have their own key.
        descriptionMap.Add(ItemType.PlayerRename, ItemDescriptions.item_rename_player_description);
        descriptionMap.Add(ItemType.AllianceRename, ItemDescriptions.item_rename_alliance_description);
        // CarrierChange resolves to the dropship text.
        descriptionMap.Add(ItemType.CarrierChange, ItemDescriptions.item_dropship_type_change_description);
        
        // The chest bundles map one to one to their tiered keys, except for the experience chests,
        // which have no middle tier.
        descriptionMap.Add(ItemType.Bundle_BasicSpeedupChest, ItemDescriptions.item_basic_speedup_chest_description);
        descriptionMap.Add(ItemType.Bundle_SpeedupChest, ItemDescriptions.item_speedup_chest_description);
        descriptionMap.Add(ItemType.Bundle_ExpertSpeedupChest, ItemDescriptions.item_expert_speedup_chest_description);
        descriptionMap.Add(ItemType.Bundle_BasicResourceChest, ItemDescriptions.item_basic_resource_chest_description);
        descriptionMap.Add(ItemType.Bundle_ResourceChest, ItemDescriptions.item_resource_chest_description);
        descriptionMap.Add(ItemType.Bundle_ExpertResourceChest, ItemDescriptions.item_expert_resource_chest_description);
        descriptionMap.Add(ItemType.Bundle_BasicExperienceChest, ItemDescriptions.item_basic_experience_chest_description);
        descriptionMap.Add(ItemType.Bundle_ExpertExperienceChest, ItemDescriptions.item_expert_experience_chest_description);
        descriptionMap.Add(ItemType.Bundle_BasicDefenseChest, ItemDescriptions.item_basic_defense_chest_description);
        descriptionMap.Add(ItemType.Bundle_DefenseChest, ItemDescriptions.item_defense_chest_description);
        descriptionMap.Add(ItemType.Bundle_ExpertDefenseChest, ItemDescriptions.item_expert_defense_chest_description);
        descriptionMap.Add(ItemType.Bundle_BasicAttackChest, ItemDescriptions.item_basic_attack_chest_description);
        descriptionMap.Add(ItemType.Bundle_AttackChest, ItemDescriptions.item_attack_chest_description);
        descriptionMap.Add(ItemType.Bundle_ExpertAttackChest, ItemDescriptions.item_expert_attack_chest_description);
        descriptionMap.Add(ItemType.Bundle_EscapeChest, ItemDescriptions.item_escape_chest_description);
        descriptionMap.Add(ItemType.Bundle_ShieldChest, ItemDescriptions.item_shield_chest_description);
        // The armory crate and the swarm crate each have a distinct supplies key.
        descriptionMap.Add(ItemType.Bundle_ArmoryCrate, ItemDescriptions.item_armory_supplies_description);
        descriptionMap.Add(ItemType.Bundle_SwarmCrate, ItemDescriptions.item_invasion_supplies_description);
        // The five component bundles all resolve to the same "25 of this item" text, so Get
        // returns identical strings for them.
        descriptionMap.Add(ItemType.Bundle_PowerCores, ItemDescriptions.item_bundle_component_description);
        descriptionMap.Add(ItemType.Bundle_AlienComponents, ItemDescriptions.item_bundle_component_description);
        descriptionMap.Add(ItemType.Bundle_AlienArmor, ItemDescriptions.item_bundle_component_description);
        descriptionMap.Add(ItemType.Bundle_DataDisks, ItemDescriptions.item_bundle_component_description);
        descriptionMap.Add(ItemType.Bundle_ClassifiedDocuments, ItemDescriptions.item_bundle_component_description);
        // The move pack and the returning pack share one key.
        descriptionMap.Add (ItemType.Player_Move_Pack, ItemDescriptions.item_return_or_move_chest_description);
        descriptionMap.Add(ItemType.Player_Returning_Pack, ItemDescriptions.item_return_or_move_chest_description);
        
        // The armor materials are not listed in tier order. The tier comes only from the key
        // chosen. For example, Crafting_Titanium shows the augmented text and Crafting_Plastic the
        // basic text. To change a material's shown rarity, change the key on its line.
        descriptionMap.Add(ItemType.Crafting_BallisticPlates, ItemDescriptions.crafting_uncommon_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_KevlarFiber, ItemDescriptions.crafting_epic_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_Ceramics, ItemDescriptions.crafting_uncommon_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_Titanium, ItemDescriptions.crafting_augmented_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_DoronPlate, ItemDescriptions.crafting_epic_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_CarbonFiber, ItemDescriptions.crafting_rare_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_Plastic, ItemDescriptions.crafting_basic_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_DurableFabric, ItemDescriptions.crafting_basic_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_Leather, ItemDescriptions.crafting_basic_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_Rubber, ItemDescriptions.crafting_basic_armor_component_description);
        descriptionMap.Add(ItemType.Crafting_SyntheticFiber, ItemDescriptions.crafting_uncommon_armor_component_description);
        
        // The weapon materials work the same way. Crafting_Scope and Crafting_Silencer both show
        // augmented, Crafting_Grip and Crafting_Magazine both show uncommon, and
        // Crafting_ChromeAlloy shows rare.
        descriptionMap.Add(ItemType.Crafting_Gunpowder, ItemDescriptions.crafting_basic_weapon_component_description);
        descriptionMap.Add(ItemType.Crafting_Shells, ItemDescriptions.crafting_epic_weapon_component_description);
        descriptionMap.Add(ItemType.Crafting_Scope, ItemDescriptions.crafting_augmented_weapon_component_description);
        descriptionMap.Add(ItemType.Crafting_Silencer, ItemDescriptions.crafting_augmented_weapon_component_description);
        descriptionMap.Add(ItemType.Crafting_Grip, ItemDescriptions.crafting_uncommon_weapon_component_description);
        descriptionMap.Add(ItemType.Crafting_Magazine, ItemDescriptions.crafting_uncommon_weapon_component_description);
        descriptionMap.Add(ItemType.Crafting_Gunmetal, ItemDescriptions.crafting_basic_weapon_component_description);
        descriptionMap.Add(ItemType.Crafting_ChromeAlloy, ItemDescriptions.crafting_rare_weapon_component_description);
        // Steel is the only material here that uses a general weapons-and-armor key.
        descriptionMap.Add(ItemType.Crafting_Steel, ItemDescriptions.crafting_rare_general_component_description);
    }

    /// <summary>
    /// Returns the translated description for an item type, or null when the constructor never
    /// mapped it, so callers must handle null. For example, Get(ItemType.Shield_8h) finds
    /// item_shield_8_hour_description and returns whatever LanguageContext gives for that key.
    /// </summary>
    public string Get(ItemType itemType)
    {
        // GetTagFromMap works on whatever dictionary it is given, and here it is always the
        // instance's descriptionMap.
        return GetTagFromMap (itemType, descriptionMap);
    }

    /// <summary>
    /// Turns a dictionary hit into translated text and a miss into null, without throwing for an
    /// unknown item type.
    /// </summary>
    private string GetTagFromMap(ItemType itemType, Dictionary<ItemType, string> dictionary)
    {
        // TryGetValue always assigns this out parameter, and on a miss it sets it to
        // default(string), which is null. The starting value only satisfies definite assignment.
        string nameTag = null;
        // The boolean result of TryGetValue is ignored. A miss is found by the null check below
        // instead, which works because none of the mapped values is null.
        dictionary.TryGetValue (itemType, out nameTag);

        // A null here means the item type has no entry, so the language lookup is skipped
        // completely.
        if (nameTag != null)
        {
            // The key is passed to LanguageContext.GetScriptLanguageEntry with null as the second
            // argument. Its result is returned unchanged, whatever that result is.
            return LanguageContext.GetScriptLanguageEntry (nameTag, null);
        }

        // Reached only for unmapped item types. Unlike the dictionary indexer, which would throw
        // KeyNotFoundException, this gives the caller a null.
        return null;
    }
}
