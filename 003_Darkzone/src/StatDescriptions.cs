/*
 * Turns a stat-type identifier into a localized description through a fixed lookup table. Each
 * public constant is a localization key whose value repeats its own name, and its Translate
 * attribute carries the English text for that key. The constructor fills a private dictionary that
 * maps stat-type identifiers to these keys. Get looks an identifier up and passes the key it finds
 * to LanguageContext.GetScriptLanguageEntry. When the identifier is unknown, it logs an error and
 * returns null instead. The table is per instance and only the constructor writes it, so an
 * instance is ready for lookups as soon as it has been constructed.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

/// <summary>
/// Holds both the key constants and the table from identifier to key. The table lives in an
/// instance field, not a static one, so callers must create an instance before calling Get. Each
/// new instance builds its own copy of the whole table in its constructor.
/// </summary>
public class StatDescriptions
{
	/// <summary>
	/// Every key below follows one pattern: a const string whose value repeats its identifier.
	/// Because the values are compile-time constants, the names can stand in for the literal key
	/// anywhere one is required, including switch labels and attribute arguments. The Translate
	/// attribute above each constant holds the English wording for that key. Renaming a constant
	/// without changing its value leaves lookups unchanged. Changing the value changes the key sent
	/// to the language lookup.
	/// </summary>
	[Translate("Increases building speed.")]
	public const string structure_speed_modifier_stat_description = "structure_speed_modifier_stat_description";

	/// <summary>
	/// The stat type research_speed_modifier reaches this key. Here, as with building speed, the
	/// stat type and the constant share the same stem. That is not so for most of the unit-specific
	/// keys further down, where the words appear in a different order.
	/// </summary>
	[Translate("Increases research speed.")]
	public const string research_speed_modifier_stat_description = "research_speed_modifier_stat_description";

	/// <summary>
	/// Unlike the neighbouring speed entries, this text describes a count, not a modifier. The
	/// constructor maps the stat type help_request_maximum_helpers to it, and that stat type is the
	/// same as the key minus its suffix.
	/// </summary>
	[Translate("The maximum number of allies who can respond to a help request.")]
	public const string help_request_maximum_helpers_stat_description = "help_request_maximum_helpers_stat_description";

	/// <summary>
	/// Production-speed keys put the unit category last. The stat types in the constructor put it
	/// first and use produce instead of production, as in light_infantry_produce_speed_modifier. A
	/// new category therefore needs both a constant here and a matching Add call, with the stat
	/// type spelled exactly as callers pass it to Get.
	/// </summary>
	[Translate("Increases the speed at which light infantry are trained.")]
	public const string production_speed_modifier_light_infantry_stat_description = "production_speed_modifier_light_infantry_stat_description";

	[Translate("Increases the speed at which heavy infantry are trained.")]
	public const string production_speed_modifier_heavy_infantry_stat_description = "production_speed_modifier_heavy_infantry_stat_description";

	/// <summary>
	/// In stat types, vehicle on its own means ground vehicle and air on its own means air vehicle.
	/// So vehicle_produce_speed_modifier resolves to this key, and air_produce_speed_modifier
	/// resolves to the air vehicle key that follows.
	/// </summary>
	[Translate("Increases the speed at which ground vehicles are produced.")]
	public const string production_speed_modifier_ground_vehicle_stat_description = "production_speed_modifier_ground_vehicle_stat_description";

	[Translate("Increases the speed at which air vehicles are produced.")]
	public const string production_speed_modifier_air_vehicle_stat_description = "production_speed_modifier_air_vehicle_stat_description";

	/// <summary>
	/// Each per-category group of keys lists the four defense categories in the same order: basic,
	/// advanced, experimental, then air. The constructor uses that order too, which keeps the
	/// groups easy to line up when one is added or checked.
	/// </summary>
	[Translate("Increases the speed at which basic defenses are built.")]
	public const string production_speed_modifier_basic_defense_stat_description = "production_speed_modifier_basic_defense_stat_description";

	[Translate("Increases the speed at which advanced defenses are built.")]
	public const string production_speed_modifier_advanced_defense_stat_description = "production_speed_modifier_advanced_defense_stat_description";

	[Translate("Increases the speed at which experimental defenses are built.")]
	public const string production_speed_modifier_experimental_defense_stat_description = "production_speed_modifier_experimental_defense_stat_description";

	/// <summary>
	/// Air defense is a defense category, separate from air vehicles, and its stat type is
	/// air_defense_produce_speed_modifier. Both categories start with air in their stat types, so
	/// check which one is meant when adding related entries.
	/// </summary>
	[Translate("Increases the speed at which air defenses are built.")]
	public const string production_speed_modifier_air_defense_stat_description = "production_speed_modifier_air_defense_stat_description";

	/// <summary>
	/// The healing-speed keys mirror the production-speed keys category for category. Their stat
	/// types use hospital where production stat types use produce, as in
	/// light_infantry_hospital_speed_modifier.
	/// </summary>
	[Translate("Increases the speed at which light infantry are healed.")]
	public const string hospital_speed_modifier_light_infantry_stat_description = "hospital_speed_modifier_light_infantry_stat_description";

	[Translate("Increases the speed at which heavy infantry are healed.")]
	public const string hospital_speed_modifier_heavy_infantry_stat_description = "hospital_speed_modifier_heavy_infantry_stat_description";

	[Translate("Increases the speed at which ground vehicles are healed.")]
	public const string hospital_speed_modifier_ground_vehicle_stat_description = "hospital_speed_modifier_ground_vehicle_stat_description";

	[Translate("Increases the speed at which air vehicles are healed.")]
	public const string hospital_speed_modifier_air_vehicle_stat_description = "hospital_speed_modifier_air_vehicle_stat_description";

	[Translate("Increases the speed at which basic defenses are healed.")]
	public const string hospital_speed_modifier_basic_defense_stat_description = "hospital_speed_modifier_basic_defense_stat_description";

	[Translate("Increases the speed at which advanced defenses are healed.")]
	public const string hospital_speed_modifier_advanced_defense_stat_description = "hospital_speed_modifier_advanced_defense_stat_description";

	[Translate("Increases the speed at which experimental defenses are healed.")]
	public const string hospital_speed_modifier_experimental_defense_stat_description = "hospital_speed_modifier_experimental_defense_stat_description";

	[Translate("Increases the speed at which air defenses are healed.")]
	public const string hospital_speed_modifier_air_defense_stat_description = "hospital_speed_modifier_air_defense_stat_description";

	/// <summary>
	/// Queue-capacity stat types write productionqueue as one word, as in
	/// infantry_productionqueue_capacity. A lookup spelled production_queue therefore finds no
	/// entry, logs an error and returns null. Infantry, vehicle, defense and hospital are the only
	/// queue kinds listed.
	/// </summary>
	[Translate("Increases the number of units the barracks can have queued for training.")]
	public const string production_queue_capacity_infantry_stat_description = "production_queue_capacity_infantry_stat_description";

	[Translate("Increases the number of units the factories can have queued for production.")]
	public const string production_queue_capacity_vehicle_stat_description = "production_queue_capacity_vehicle_stat_description";

	[Translate("Increases the number of units the walls can have queued for creation.")]
	public const string production_queue_capacity_defense_stat_description = "production_queue_capacity_defense_stat_description";

	/// <summary>
	/// The hospital has its own queue-capacity key, separate from the bonus hospital capacity key
	/// further down. The two have different stat types, hospital_productionqueue_capacity and
	/// bonus_hospital_unit_capacity.
	/// </summary>
	[Translate("Increases the number of units the hospital can have queued for healing.")]
	public const string production_queue_capacity_hospital_stat_description = "production_queue_capacity_hospital_stat_description";

	/// <summary>
	/// For the hero keys, the stat type equals the constant name without the _stat_description
	/// suffix, so hero_skill_points resolves here directly.
	/// </summary>
	[Translate("The number of skill points your hero has available.")]
	public const string hero_skill_points_stat_description = "hero_skill_points_stat_description";

	[Translate("Modifies the amount of experience your hero receives.")]
	public const string hero_xp_modifier_stat_description = "hero_xp_modifier_stat_description";

	/// <summary>
	/// This is a separate stat from the hero experience gain modifier above, with its own stat
	/// type, hero_xp_loss_modifier. The two must not be merged when entries are edited.
	/// </summary>
	[Translate("Modifies the amount of experience your hero loses.")]
	public const string hero_xp_loss_modifier_stat_description = "hero_xp_loss_modifier_stat_description";

	/// <summary>
	/// The VIP time and VIP point keys also keep the stat-type stem unchanged. This key's stat type
	/// is vip_time_modifier.
	/// </summary>
	[Translate("Modifies the amount of VIP time you receive.")]
	public const string vip_time_modifier_stat_description = "vip_time_modifier_stat_description";

	[Translate("Modifies the number of VIP points you receive.")]
	public const string vip_point_modifier_stat_description = "vip_point_modifier_stat_description";

	/// <summary>
	/// The currency generation keys are numbered, not named. The English text is the only thing
	/// here that ties each number to a resource, such as currency3 to Tech from Black Markets.
	/// Their stat types change the word order to currency3_generate_modifier, with generate rather
	/// than generation.
	/// </summary>
	[Translate("Increases amount of Tech your Black Markets generate.")]
	public const string generation_modifier_currency3_stat_description = "generation_modifier_currency3_stat_description";

	[Translate("Increases amount of Food your Geoponic Farms generate.")]
	public const string generation_modifier_currency4_stat_description = "generation_modifier_currency4_stat_description";

	[Translate("Increases amount of Oil your Oil Rigs generate.")]
	public const string generation_modifier_currency5_stat_description = "generation_modifier_currency5_stat_description";

	[Translate("Increases amount of Alloy your Alloy Refineries generate.")]
	public const string generation_modifier_currency6_stat_description = "generation_modifier_currency6_stat_description";

	[Translate("Increases amount of Neutronium your Outposts generate.")]
	public const string generation_modifier_currency7_stat_description = "generation_modifier_currency7_stat_description";

	/// <summary>
	/// The category numbers follow the English texts: category 1 is daily missions and category 2
	/// is alliance missions. The stat types read mission_category1_instant_finish, with no
	/// underscore before the digit.
	/// </summary>
	[Translate("Allows you to instantly complete daily missions.")]
	public const string instant_mission_finish_category_1_stat_description = "instant_mission_finish_category_1_stat_description";

	[Translate("Allows you to instantly complete alliance missions.")]
	public const string instant_mission_finish_category_2_stat_description = "instant_mission_finish_category_2_stat_description";

	/// <summary>
	/// The stat type is outpost_maximum, which is singular and puts maximum last. The constant name
	/// reads the other way round.
	/// </summary>
	[Translate("The maximum number of outposts you can build.")]
	public const string maximum_outposts_stat_description = "maximum_outposts_stat_description";

	/// <summary>
	/// The bonus capacity stat types put bonus first, as in bonus_static_unit_capacity. The
	/// stationed variant below uses station, not stationed, in its stat type.
	/// </summary>
	[Translate("A bonus to the number of static units your facilities can hold.")]
	public const string bonus_unit_capacity_static_stat_description = "bonus_unit_capacity_static_stat_description";

	[Translate("A bonus to the number of stationed units your base can hold.")]
	public const string bonus_unit_capacity_stationed_stat_description = "bonus_unit_capacity_stationed_stat_description";

	[Translate("A bonus to the capacity of your hospital.")]
	public const string bonus_unit_capacity_hospital_stat_description = "bonus_unit_capacity_hospital_stat_description";

	[Translate("Improves the amount of resources you are rewarded.")]
	public const string resource_reward_modifier_stat_description = "resource_reward_modifier_stat_description";

	/// <summary>
	/// These level keys hold levels rather than modifiers. Each stat type, radar_level and
	/// scout_level, matches its constant stem.
	/// </summary>
	[Translate("The level of your Radar.")]
	public const string radar_level_stat_description = "radar_level_stat_description";

	[Translate("The level of your Scouting.")]
	public const string scout_level_stat_description = "scout_level_stat_description";

	[Translate("Increases the value of random rewards.")]
	public const string random_reward_modifier_stat_description = "random_reward_modifier_stat_description";

	[Translate("Increases the value of rewards you get from your hero being present.")]
	public const string hero_reward_modifier_stat_description = "hero_reward_modifier_stat_description";

	/// <summary>
	/// The deployment keys use march in both the constant name and the stat type, so
	/// march_speed_modifier resolves by its own stem. Only the English text calls this a
	/// deployment.
	/// </summary>
	[Translate("Increases the speed of a deployment.")]
	public const string march_speed_modifier_stat_description = "march_speed_modifier_stat_description";

	[Translate("Increases the load a deployment can carry.")]
	public const string march_load_modifier_stat_description = "march_load_modifier_stat_description";

	/// <summary>
	/// Unlike most march entries this one describes a reduction, not an increase. Its stat type is
	/// march_currency_tax_modifier.
	/// </summary>
	[Translate("Reduces the amount of tax on trading.")]
	public const string march_currency_tax_modifier_stat_description = "march_currency_tax_modifier_stat_description";

	[Translate("Increases the amount gathered by a deployment.")]
	public const string march_gather_modifier_stat_description = "march_gather_modifier_stat_description";

	[Translate("Increases the speed at which deployment can contest a sector.")]
	public const string march_contest_modifier_stat_description = "march_contest_modifier_stat_description";

	[Translate("Increases the number of units you can station with an ally.")]
	public const string march_stationed_units_limit_stat_description = "march_stationed_units_limit_stat_description";

	/// <summary>
	/// The march maximum, unit capacity and currency capacity stat types each match their constant
	/// stems exactly.
	/// </summary>
	[Translate("Increases the maximum number of deployments that can be dispatched.")]
	public const string march_maximum_stat_description = "march_maximum_stat_description";

	[Translate("Increases the number of units that can be sent on a deployment.")]
	public const string march_unit_capacity_stat_description = "march_unit_capacity_stat_description";

	[Translate("Increases the amount of currency that can be sent with a deployment.")]
	public const string march_currency_capacity_stat_description = "march_currency_capacity_stat_description";

	/// <summary>
	/// The drone failure keys name the mission kind last. The stat types put it right after drone,
	/// as in drone_collect_failure_modifier.
	/// </summary>
	[Translate("The chance a drone has to fail on a collect mission.")]
	public const string drone_failure_modifier_collect_stat_description = "drone_failure_modifier_collect_stat_description";

	[Translate("The chance a drone has to fail on a rescue mission.")]
	public const string drone_failure_modifier_rescue_stat_description = "drone_failure_modifier_rescue_stat_description";

	[Translate("The chance a drone has to fail on a salvage mission.")]
	public const string drone_failure_modifier_salvage_stat_description = "drone_failure_modifier_salvage_stat_description";

	/// <summary>
	/// The two drone bonus reward keys have identical English text. They are still separate keys,
	/// reached through the separate stat types drone_bonus_reward1_modifier and
	/// drone_bonus_reward2_modifier.
	/// </summary>
	[Translate("Increases value of rewards from drone missions.")]
	public const string drone_bonus_reward_modifier_1_stat_description = "drone_bonus_reward_modifier_1_stat_description";

	[Translate("Increases value of rewards from drone missions.")]
	public const string drone_bonus_reward_modifier_2_stat_description = "drone_bonus_reward_modifier_2_stat_description";

	/// <summary>
	/// The stat type is drone_premium_modifier. The English text names Shards as what it adds to.
	/// </summary>
	[Translate("Increases the number of Shards obtained from a drone mission.")]
	public const string drone_premium_modifier_stat_description = "drone_premium_modifier_stat_description";

	[Translate("The tier of missions your drone can be sent on.")]
	public const string drone_mission_tier_stat_description = "drone_mission_tier_stat_description";

	/// <summary>
	/// The stat type drone_recharge_seconds is the same as the constant stem. The English text
	/// describes a wait between missions rather than a modifier.
	/// </summary>
	[Translate("How long your drone must recharge in between missions.")]
	public const string drone_recharge_seconds_stat_description = "drone_recharge_seconds_stat_description";

	/// <summary>
	/// The combat keys name the target last: city, march or outpost. Their stat types put it first,
	/// as in city_combat_modifier.
	/// </summary>
	[Translate("Increases the combat abilities of your main facility.")]
	public const string combat_modifier_city_stat_description = "combat_modifier_city_stat_description";

	[Translate("Increases the combat abilities of deployments.")]
	public const string combat_modifier_march_stat_description = "combat_modifier_march_stat_description";

	[Translate("Increases the combat abilities of outposts.")]
	public const string combat_modifier_outpost_stat_description = "combat_modifier_outpost_stat_description";

	/// <summary>
	/// This key describes a reduction applied to an attacker of the city. Its stat type is
	/// city_attacker_attack_modifier.
	/// </summary>
	[Translate("Reduces the combat abilities of an attacker when they are attacking your city.")]
	public const string attack_modifier_city_attacker_stat_description = "attack_modifier_city_attacker_stat_description";

	/// <summary>
	/// The hero city and hero march keys have stat types equal to their constant stems, for example
	/// hero_city_unit_attack_modifier.
	/// </summary>
	[Translate("Increases the attack value of your city when your hero is stationed there.")]
	public const string hero_city_unit_attack_modifier_stat_description = "hero_city_unit_attack_modifier_stat_description";

	[Translate("Increases the defense value of your city when your hero is stationed there.")]
	public const string hero_city_unit_defense_modifier_stat_description = "hero_city_unit_defense_modifier_stat_description";

	[Translate("Increases the health of your city when your hero is stationed there.")]
	public const string hero_city_unit_health_modifier_stat_description = "hero_city_unit_health_modifier_stat_description";

	[Translate("Increases the attack value of a deployment when your hero is present.")]
	public const string hero_march_unit_attack_modifier_stat_description = "hero_march_unit_attack_modifier_stat_description";

	[Translate("Increases the defense value of a deployment when your hero is present.")]
	public const string hero_march_unit_defense_modifier_stat_description = "hero_march_unit_defense_modifier_stat_description";

	[Translate("Increases the health of a deployment when your hero is present.")]
	public const string hero_march_unit_health_modifier_stat_description = "hero_march_unit_health_modifier_stat_description";

	/// <summary>
	/// There is one save key per defense tier, numbered 0 to 4. The stat types place the tier after
	/// static, as in static_tier0_unit_save_modifier.
	/// </summary>
	[Translate("Increases the chance of salvaging tier 0 defenses after an attack.")]
	public const string static_unit_save_modifier_tier0_stat_description = "static_unit_save_modifier_tier0_stat_description";

	[Translate("Increases the chance of salvaging tier 1 defenses after an attack.")]
	public const string static_unit_save_modifier_tier1_stat_description = "static_unit_save_modifier_tier1_stat_description";

	[Translate("Increases the chance of salvaging tier 2 defenses after an attack.")]
	public const string static_unit_save_modifier_tier2_stat_description = "static_unit_save_modifier_tier2_stat_description";

	[Translate("Increases the chance of salvaging tier 3 defenses after an attack.")]
	public const string static_unit_save_modifier_tier3_stat_description = "static_unit_save_modifier_tier3_stat_description";

	[Translate("Increases the chance of salvaging tier 4 defenses after an attack.")]
	public const string static_unit_save_modifier_tier4_stat_description = "static_unit_save_modifier_tier4_stat_description";

	/// <summary>
	/// Of the attack, defense and health groups, only the attack group has a structure entry. Its
	/// stat type is structure_attack_modifier.
	/// </summary>
	[Translate("Increases the attack values of your Structures.")]
	public const string attack_modifier_structure_stat_description = "attack_modifier_structure_stat_description";

	/// <summary>
	/// The attack keys put the unit category last. The stat types put it first and add
	/// attack_modifier, as in light_infantry_attack_modifier. Vehicle and air again stand for
	/// ground and air vehicles.
	/// </summary>
	[Translate("Increases the attack values of your Light Infantry.")]
	public const string attack_modifier_light_infantry_stat_description = "attack_modifier_light_infantry_stat_description";

	[Translate("Increases the attack values of your Heavy Infantry.")]
	public const string attack_modifier_heavy_infantry_stat_description = "attack_modifier_heavy_infantry_stat_description";

	[Translate("Increases the attack values of your Ground Vehicles.")]
	public const string attack_modifier_ground_vehicle_stat_description = "attack_modifier_ground_vehicle_stat_description";

	[Translate("Increases the attack values of your Air Vehicles.")]
	public const string attack_modifier_air_vehicle_stat_description = "attack_modifier_air_vehicle_stat_description";

	[Translate("Increases the attack values of your Basic Defenses.")]
	public const string attack_modifier_basic_defense_stat_description = "attack_modifier_basic_defense_stat_description";

	[Translate("Increases the attack values of your Advanced Defenses.")]
	public const string attack_modifier_advanced_defense_stat_description = "attack_modifier_advanced_defense_stat_description";

	[Translate("Increases the attack values of your Experimental Defenses.")]
	public const string attack_modifier_experimental_defense_stat_description = "attack_modifier_experimental_defense_stat_description";

	[Translate("Increases the attack values of your Air Defenses.")]
	public const string attack_modifier_air_defense_stat_description = "attack_modifier_air_defense_stat_description";

	/// <summary>
	/// The prototype categories are infantry, vehicle, air and sniper. They appear in that order in
	/// the attack, defense and health groups, with stat types such as
	/// prototype_infantry_attack_modifier.
	/// </summary>
	[Translate("Increases the attack values of your Prototype Infantry.")]
	public const string attack_modifier_prototype_infantry_stat_description = "attack_modifier_prototype_infantry_stat_description";

	[Translate("Increases the attack values of your Prototype Vehicles.")]
	public const string attack_modifier_prototype_vehicle_stat_description = "attack_modifier_prototype_vehicle_stat_description";

	[Translate("Increases the attack values of your Prototype Air Vehicles.")]
	public const string attack_modifier_prototype_air_stat_description = "attack_modifier_prototype_air_stat_description";

	[Translate("Increases the attack values of your Prototype Snipers.")]
	public const string attack_modifier_prototype_sniper_stat_description = "attack_modifier_prototype_sniper_stat_description";

	/// <summary>
	/// The defense keys mirror the attack keys one for one, without a structure entry. Their stat
	/// types end in defense_modifier.
	/// </summary>
	[Translate("Increases the defense values of your Light Infantry.")]
	public const string defense_modifier_light_infantry_stat_description = "defense_modifier_light_infantry_stat_description";

	[Translate("Increases the defense values of your Heavy Infantry.")]
	public const string defense_modifier_heavy_infantry_stat_description = "defense_modifier_heavy_infantry_stat_description";

	[Translate("Increases the defense values of your Ground Vehicles.")]
	public const string defense_modifier_ground_vehicle_stat_description = "defense_modifier_ground_vehicle_stat_description";

	/// <summary>
	/// The stat type for air vehicle defense is air_defense_modifier. The defense of the air
	/// defense category uses air_defense_defense_modifier instead. A stat type spelled like the
	/// category's name therefore resolves to air vehicles, not to air defenses.
	/// </summary>
	[Translate("Increases the defense values of your Air Vehicles.")]
	public const string defense_modifier_air_vehicle_stat_description = "defense_modifier_air_vehicle_stat_description";

	[Translate("Increases the defense values of your Basic Defenses.")]
	public const string defense_modifier_basic_defense_stat_description = "defense_modifier_basic_defense_stat_description";

	[Translate("Increases the defense values of your Advanced Defenses.")]
	public const string defense_modifier_advanced_defense_stat_description = "defense_modifier_advanced_defense_stat_description";

	[Translate("Increases the defense values of your Experimental Defenses.")]
	public const string defense_modifier_experimental_defense_stat_description = "defense_modifier_experimental_defense_stat_description";

	[Translate("Increases the defense values of your Air Defenses.")]
	public const string defense_modifier_air_defense_stat_description = "defense_modifier_air_defense_stat_description";

	[Translate("Increases the defense values of your Prototype Infantry.")]
	public const string defense_modifier_prototype_infantry_stat_description = "defense_modifier_prototype_infantry_stat_description";

	[Translate("Increases the defense values of your Prototype Vehicles.")]
	public const string defense_modifier_prototype_vehicle_stat_description = "defense_modifier_prototype_vehicle_stat_description";

	[Translate("Increases the defense values of your Prototype Air Vehicles.")]
	public const string defense_modifier_prototype_air_stat_description = "defense_modifier_prototype_air_stat_description";

	[Translate("Increases the defense values of your Prototype Snipers.")]
	public const string defense_modifier_prototype_sniper_stat_description = "defense_modifier_prototype_sniper_stat_description";

	/// <summary>
	/// The health keys mirror the defense keys one for one. Their stat types end in
	/// health_modifier, as in vehicle_health_modifier for ground vehicles.
	/// </summary>
	[Translate("Increases the health values of your Light Infantry.")]
	public const string health_modifier_light_infantry_stat_description = "health_modifier_light_infantry_stat_description";

	[Translate("Increases the health values of your Heavy Infantry.")]
	public const string health_modifier_heavy_infantry_stat_description = "health_modifier_heavy_infantry_stat_description";

	[Translate("Increases the health values of your Ground Vehicles.")]
	public const string health_modifier_ground_vehicle_stat_description = "health_modifier_ground_vehicle_stat_description";

	[Translate("Increases the health values of your Air Vehicles.")]
	public const string health_modifier_air_vehicle_stat_description = "health_modifier_air_vehicle_stat_description";

	[Translate("Increases the health values of your Basic Defenses.")]
	public const string health_modifier_basic_defense_stat_description = "health_modifier_basic_defense_stat_description";

	[Translate("Increases the health values of your Advanced Defenses.")]
	public const string health_modifier_advanced_defense_stat_description = "health_modifier_advanced_defense_stat_description";

	[Translate("Increases the health values of your Experimental Defenses.")]
	public const string health_modifier_experimental_defense_stat_description = "health_modifier_experimental_defense_stat_description";

	[Translate("Increases the health values of your Air Defenses.")]
	public const string health_modifier_air_defense_stat_description = "health_modifier_air_defense_stat_description";

	[Translate("Increases the health values of your Prototype Infantry.")]
	public const string health_modifier_prototype_infantry_stat_description = "health_modifier_prototype_infantry_stat_description";

	[Translate("Increases the health values of your Prototype Vehicles.")]
	public const string health_modifier_prototype_vehicle_stat_description = "health_modifier_prototype_vehicle_stat_description";

	[Translate("Increases the health values of your Prototype Air Vehicles.")]
	public const string health_modifier_prototype_air_stat_description = "health_modifier_prototype_air_stat_description";

	[Translate("Increases the health values of your Prototype Snipers.")]
	public const string health_modifier_prototype_sniper_stat_description = "health_modifier_prototype_sniper_stat_description";

	/// <summary>
	/// The unit speed stat type, unit_speed_modifier, matches its stem. It is separate from the
	/// march speed stat.
	/// </summary>
	[Translate("Increases the speed of your units.")]
	public const string unit_speed_modifier_stat_description = "unit_speed_modifier_stat_description";

	/// <summary>
	/// The cost keys spell tiers in full, tier_0 to tier_4, while the stat types shorten them, as
	/// in basic_defense_t0_cost_modifier. Tier 0 exists only for basic defenses, so a stat type
	/// such as light_infantry_t0_cost_modifier has no entry and Get returns null for it.
	/// </summary>
	[Translate("Reduces the cost of creating Barricades.")]
	public const string cost_modifier_basic_defense_tier_0_stat_description = "cost_modifier_basic_defense_tier_0_stat_description";

	/// <summary>
	/// From tier 1 on, each tier has all eight categories. The English text names the specific unit
	/// or item of that category and tier rather than the category.
	/// </summary>
	[Translate("Reduces the cost of training Marine Squads.")]
	public const string cost_modifier_light_infantry_tier_1_stat_description = "cost_modifier_light_infantry_tier_1_stat_description";

	[Translate("Reduces the cost of training Heavy Weapon Squads.")]
	public const string cost_modifier_heavy_infantry_tier_1_stat_description = "cost_modifier_heavy_infantry_tier_1_stat_description";

	[Translate("Reduces the cost of producing Armored Cars.")]
	public const string cost_modifier_ground_vehicle_tier_1_stat_description = "cost_modifier_ground_vehicle_tier_1_stat_description";

	[Translate("Reduces the cost of producing Scout Helicopters.")]
	public const string cost_modifier_air_vehicle_tier_1_stat_description = "cost_modifier_air_vehicle_tier_1_stat_description";

	[Translate("Reduces the cost of building Buckshot.")]
	public const string cost_modifier_basic_defense_tier_1_stat_description = "cost_modifier_basic_defense_tier_1_stat_description";

	[Translate("Reduces the cost of building Armor Piercing Ammunition.")]
	public const string cost_modifier_advanced_defense_tier_1_stat_description = "cost_modifier_advanced_defense_tier_1_stat_description";

	[Translate("Reduces the cost of building High Explosive Ammunition.")]
	public const string cost_modifier_experimental_defense_tier_1_stat_description = "cost_modifier_experimental_defense_tier_1_stat_description";

	[Translate("Reduces the cost of building Heavy Ammunition.")]
	public const string cost_modifier_air_defense_tier_1_stat_description = "cost_modifier_air_defense_tier_1_stat_description";

	[Translate("Reduces the cost of training Infiltrator Squads.")]
	public const string cost_modifier_light_infantry_tier_2_stat_description = "cost_modifier_light_infantry_tier_2_stat_description";

	[Translate("Reduces the cost of training Pyro Squads.")]
	public const string cost_modifier_heavy_infantry_tier_2_stat_description = "cost_modifier_heavy_infantry_tier_2_stat_description";

	[Translate("Reduces the cost of producing AFVs.")]
	public const string cost_modifier_ground_vehicle_tier_2_stat_description = "cost_modifier_ground_vehicle_tier_2_stat_description";

	[Translate("Reduces the cost of producing Attack Helicopters.")]
	public const string cost_modifier_air_vehicle_tier_2_stat_description = "cost_modifier_air_vehicle_tier_2_stat_description";

	[Translate("Reduces the cost of building Bio Grenades.")]
	public const string cost_modifier_basic_defense_tier_2_stat_description = "cost_modifier_basic_defense_tier_2_stat_description";

	[Translate("Reduces the cost of building Caltrops.")]
	public const string cost_modifier_advanced_defense_tier_2_stat_description = "cost_modifier_advanced_defense_tier_2_stat_description";

	[Translate("Reduces the cost of building Frag Grenades.")]
	public const string cost_modifier_experimental_defense_tier_2_stat_description = "cost_modifier_experimental_defense_tier_2_stat_description";

	[Translate("Reduces the cost of building Flak Launchers.")]
	public const string cost_modifier_air_defense_tier_2_stat_description = "cost_modifier_air_defense_tier_2_stat_description";

	[Translate("Reduces the cost of training Assault Squads.")]
	public const string cost_modifier_light_infantry_tier_3_stat_description = "cost_modifier_light_infantry_tier_3_stat_description";

	[Translate("Reduces the cost of training Commando Squads.")]
	public const string cost_modifier_heavy_infantry_tier_3_stat_description = "cost_modifier_heavy_infantry_tier_3_stat_description";

	[Translate("Reduces the cost of producing Heavy Tanks.")]
	public const string cost_modifier_ground_vehicle_tier_3_stat_description = "cost_modifier_ground_vehicle_tier_3_stat_description";

	[Translate("Reduces the cost of producing Jet Fighters.")]
	public const string cost_modifier_air_vehicle_tier_3_stat_description = "cost_modifier_air_vehicle_tier_3_stat_description";

	[Translate("Reduces the cost of building Razor Wire.")]
	public const string cost_modifier_basic_defense_tier_3_stat_description = "cost_modifier_basic_defense_tier_3_stat_description";

	[Translate("Reduces the cost of building Anti-Vehicle Mines.")]
	public const string cost_modifier_advanced_defense_tier_3_stat_description = "cost_modifier_advanced_defense_tier_3_stat_description";

	[Translate("Reduces the cost of building Combat Drones.")]
	public const string cost_modifier_experimental_defense_tier_3_stat_description = "cost_modifier_experimental_defense_tier_3_stat_description";

	[Translate("Reduces the cost of building Air Burst Rounds.")]
	public const string cost_modifier_air_defense_tier_3_stat_description = "cost_modifier_air_defense_tier_3_stat_description";

	[Translate("Reduces the cost of training Jet Troopers.")]
	public const string cost_modifier_light_infantry_tier_4_stat_description = "cost_modifier_light_infantry_tier_4_stat_description";

	[Translate("Reduces the cost of training Shock Troopers.")]
	public const string cost_modifier_heavy_infantry_tier_4_stat_description = "cost_modifier_heavy_infantry_tier_4_stat_description";

	[Translate("Reduces the cost of producing Titan Tanks.")]
	public const string cost_modifier_ground_vehicle_tier_4_stat_description = "cost_modifier_ground_vehicle_tier_4_stat_description";

	[Translate("Reduces the cost of producing Advanced Interceptors.")]
	public const string cost_modifier_air_vehicle_tier_4_stat_description = "cost_modifier_air_vehicle_tier_4_stat_description";

	[Translate("Reduces the cost of building Phosphorus Ammunition.")]
	public const string cost_modifier_basic_defense_tier_4_stat_description = "cost_modifier_basic_defense_tier_4_stat_description";

	[Translate("Reduces the cost of building Laser Ammunition.")]
	public const string cost_modifier_advanced_defense_tier_4_stat_description = "cost_modifier_advanced_defense_tier_4_stat_description";

	[Translate("Reduces the cost of building Electromagnetic Pulse Ammunition.")]
	public const string cost_modifier_experimental_defense_tier_4_stat_description = "cost_modifier_experimental_defense_tier_4_stat_description";

	[Translate("Reduces the cost of building High-Velocity Ammunition.")]
	public const string cost_modifier_air_defense_tier_4_stat_description = "cost_modifier_air_defense_tier_4_stat_description";

	/// <summary>
	/// The alliance stat types match their constant stems, for example alliance_max_members. The
	/// first three alliance keys keep the _stat_description suffix.
	/// </summary>
	[Translate("The maximum numbers of players that can be in an alliance.")]
	public const string alliance_max_members_stat_description = "alliance_max_members_stat_description";

	[Translate("Increases the chance of generating bonus alliance caches.")]
	public const string alliance_bonus_cache_modifier_stat_description = "alliance_bonus_cache_modifier_stat_description";

	[Translate("Increases the experience generated by opening alliance caches.")]
	public const string alliance_cache_xp_modifier_stat_description = "alliance_cache_xp_modifier_stat_description";

	/// <summary>
	/// The rally, scan and friend keys end in _description without _stat. Their values must be used
	/// exactly as written, because adding the usual suffix would produce a different key.
	/// </summary>
	[Translate("The maximum number of rallies the Alliance can have simultaneously.")]
	public const string alliance_rally_limit_description = "alliance_rally_limit_description";

	[Translate("The maximum number of troops that can be deployed in a rally.")]
	public const string rally_capacity_description = "rally_capacity_description";

	/// <summary>
	/// The stat type for this key is march_rally_speed_modifier. It carries a march prefix that the
	/// constant name does not.
	/// </summary>
	[Translate("The travel speed of the rally.")]
	public const string rally_speed_modifier_description = "rally_speed_modifier_description";

	[Translate("The range of the Sector Scan.")]
	public const string scan_range_description = "scan_range_description";

	/// <summary>
	/// The stat type friend_collection_modifier matches the stem. Like the rally keys, this key has
	/// no _stat part.
	/// </summary>
	[Translate("Bonus applied to shards collected from friends.")]
	public const string friend_collection_modifier_description = "friend_collection_modifier_description";

	/// <summary>
	/// Maps stat-type identifiers, as callers pass them to Get, to the key constants above. It uses
	/// the default string comparer, which is ordinal and case-sensitive, so Radar_Level does not
	/// match radar_level. Only the constructor adds entries, and the field is private, so this
	/// class never changes it after construction.
	/// </summary>
	Dictionary<string, string> descriptionMap = new Dictionary<string, string>();

	/// <summary>
	/// Adds every identifier-to-key pair in one pass. Dictionary.Add throws ArgumentException when
	/// a key is already present, so listing a stat type twice makes construction fail rather than
	/// replace the earlier entry. Repeated values are allowed, so two stat types could share one
	/// key.
	/// </summary>
	public StatDescriptions()
	{
		// The order of the Add calls has no effect on lookups. They run in the same order as the
		// constant declarations above.
		descriptionMap.Add("structure_speed_modifier", structure_speed_modifier_stat_description);
		descriptionMap.Add("research_speed_modifier", research_speed_modifier_stat_description);
		descriptionMap.Add("help_request_maximum_helpers", help_request_maximum_helpers_stat_description);
		// From here on the stat type and the key differ in word order and wording. A pair cannot
		// be derived by reshuffling either string, so each one is written out explicitly.
		descriptionMap.Add("light_infantry_produce_speed_modifier", production_speed_modifier_light_infantry_stat_description);
		descriptionMap.Add("heavy_infantry_produce_speed_modifier", production_speed_modifier_heavy_infantry_stat_description);
		// vehicle here means ground vehicle, which matches the ground_vehicle constant it maps to.
		descriptionMap.Add("vehicle_produce_speed_modifier", production_speed_modifier_ground_vehicle_stat_description);
		descriptionMap.Add("air_produce_speed_modifier", production_speed_modifier_air_vehicle_stat_description);
		descriptionMap.Add("basic_defense_produce_speed_modifier", production_speed_modifier_basic_defense_stat_description);
		descriptionMap.Add("advanced_defense_produce_speed_modifier", production_speed_modifier_advanced_defense_stat_description);
		descriptionMap.Add("experimental_defense_produce_speed_modifier", production_speed_modifier_experimental_defense_stat_description);
		descriptionMap.Add("air_defense_produce_speed_modifier", production_speed_modifier_air_defense_stat_description);
		descriptionMap.Add("light_infantry_hospital_speed_modifier", hospital_speed_modifier_light_infantry_stat_description);
		descriptionMap.Add("heavy_infantry_hospital_speed_modifier", hospital_speed_modifier_heavy_infantry_stat_description);
		descriptionMap.Add("vehicle_hospital_speed_modifier", hospital_speed_modifier_ground_vehicle_stat_description);
		descriptionMap.Add("air_hospital_speed_modifier", hospital_speed_modifier_air_vehicle_stat_description);
		descriptionMap.Add("basic_defense_hospital_speed_modifier", hospital_speed_modifier_basic_defense_stat_description);
		descriptionMap.Add("advanced_defense_hospital_speed_modifier", hospital_speed_modifier_advanced_defense_stat_description);
		descriptionMap.Add("experimental_defense_hospital_speed_modifier", hospital_speed_modifier_experimental_defense_stat_description);
		descriptionMap.Add("air_defense_hospital_speed_modifier", hospital_speed_modifier_air_defense_stat_description);
		// The stat types here use productionqueue as one word, while the constants split it into
		// production_queue.
		descriptionMap.Add("infantry_productionqueue_capacity", production_queue_capacity_infantry_stat_description);
		descriptionMap.Add("vehicle_productionqueue_capacity", production_queue_capacity_vehicle_stat_description);
		descriptionMap.Add("defense_productionqueue_capacity", production_queue_capacity_defense_stat_description);
		descriptionMap.Add("hospital_productionqueue_capacity", production_queue_capacity_hospital_stat_description);
		descriptionMap.Add("hero_skill_points", hero_skill_points_stat_description);
		descriptionMap.Add("hero_xp_modifier", hero_xp_modifier_stat_description);
		descriptionMap.Add("hero_xp_loss_modifier", hero_xp_loss_modifier_stat_description);
		descriptionMap.Add("vip_time_modifier", vip_time_modifier_stat_description);
		descriptionMap.Add("vip_point_modifier", vip_point_modifier_stat_description);
		// The stat types here read currency then number then generate_modifier. The constants read
		// generation_modifier then currency and number.
		descriptionMap.Add("currency3_generate_modifier", generation_modifier_currency3_stat_description);
		descriptionMap.Add("currency4_generate_modifier", generation_modifier_currency4_stat_description);
		descriptionMap.Add("currency5_generate_modifier", generation_modifier_currency5_stat_description);
		descriptionMap.Add("currency6_generate_modifier", generation_modifier_currency6_stat_description);
		descriptionMap.Add("currency7_generate_modifier", generation_modifier_currency7_stat_description);
		descriptionMap.Add("mission_category1_instant_finish", instant_mission_finish_category_1_stat_description);
		descriptionMap.Add("mission_category2_instant_finish", instant_mission_finish_category_2_stat_description);
		descriptionMap.Add("outpost_maximum", maximum_outposts_stat_description);
		descriptionMap.Add("bonus_static_unit_capacity", bonus_unit_capacity_static_stat_description);
		// station here, against stationed in the constant name. The stat type must be spelled this
		// way to match.
		descriptionMap.Add("bonus_station_unit_capacity", bonus_unit_capacity_stationed_stat_description);
		descriptionMap.Add("bonus_hospital_unit_capacity", bonus_unit_capacity_hospital_stat_description);
		descriptionMap.Add("resource_reward_modifier", resource_reward_modifier_stat_description);
		descriptionMap.Add("radar_level", radar_level_stat_description);
		descriptionMap.Add("scout_level", scout_level_stat_description);
		descriptionMap.Add("random_reward_modifier", random_reward_modifier_stat_description);
		descriptionMap.Add("hero_reward_modifier", hero_reward_modifier_stat_description);
		descriptionMap.Add("march_speed_modifier", march_speed_modifier_stat_description);
		descriptionMap.Add("march_load_modifier", march_load_modifier_stat_description);
		descriptionMap.Add("march_currency_tax_modifier", march_currency_tax_modifier_stat_description);
		descriptionMap.Add("march_gather_modifier", march_gather_modifier_stat_description);
		descriptionMap.Add("march_contest_modifier", march_contest_modifier_stat_description);
		descriptionMap.Add("march_stationed_units_limit", march_stationed_units_limit_stat_description);
		descriptionMap.Add("march_maximum", march_maximum_stat_description);
		descriptionMap.Add("march_unit_capacity", march_unit_capacity_stat_description);
		descriptionMap.Add("march_currency_capacity", march_currency_capacity_stat_description);
		descriptionMap.Add("drone_collect_failure_modifier", drone_failure_modifier_collect_stat_description);
		descriptionMap.Add("drone_rescue_failure_modifier", drone_failure_modifier_rescue_stat_description);
		descriptionMap.Add("drone_salvage_failure_modifier", drone_failure_modifier_salvage_stat_description);
		descriptionMap.Add("drone_bonus_reward1_modifier", drone_bonus_reward_modifier_1_stat_description);
		descriptionMap.Add("drone_bonus_reward2_modifier", drone_bonus_reward_modifier_2_stat_description);
		descriptionMap.Add("drone_premium_modifier", drone_premium_modifier_stat_description);
		descriptionMap.Add("drone_mission_tier", drone_mission_tier_stat_description);
		descriptionMap.Add("drone_recharge_seconds", drone_recharge_seconds_stat_description);
		descriptionMap.Add("city_combat_modifier", combat_modifier_city_stat_description);
		descriptionMap.Add("march_combat_modifier", combat_modifier_march_stat_description);
		descriptionMap.Add("outpost_combat_modifier", combat_modifier_outpost_stat_description);
		descriptionMap.Add("city_attacker_attack_modifier", attack_modifier_city_attacker_stat_description);
		descriptionMap.Add("hero_city_unit_attack_modifier", hero_city_unit_attack_modifier_stat_description);
		descriptionMap.Add("hero_city_unit_defense_modifier", hero_city_unit_defense_modifier_stat_description);
		descriptionMap.Add("hero_city_unit_health_modifier", hero_city_unit_health_modifier_stat_description);
		descriptionMap.Add("hero_march_unit_attack_modifier", hero_march_unit_attack_modifier_stat_description);
		descriptionMap.Add("hero_march_unit_defense_modifier", hero_march_unit_defense_modifier_stat_description);
		descriptionMap.Add("hero_march_unit_health_modifier", hero_march_unit_health_modifier_stat_description);
		descriptionMap.Add("static_tier0_unit_save_modifier", static_unit_save_modifier_tier0_stat_description);
		descriptionMap.Add("static_tier1_unit_save_modifier", static_unit_save_modifier_tier1_stat_description);
		descriptionMap.Add("static_tier2_unit_save_modifier", static_unit_save_modifier_tier2_stat_description);
		descriptionMap.Add("static_tier3_unit_save_modifier", static_unit_save_modifier_tier3_stat_description);
		descriptionMap.Add("static_tier4_unit_save_modifier", static_unit_save_modifier_tier4_stat_description);
		descriptionMap.Add("structure_attack_modifier", attack_modifier_structure_stat_description);
		descriptionMap.Add("light_infantry_attack_modifier", attack_modifier_light_infantry_stat_description);
		descriptionMap.Add("heavy_infantry_attack_modifier", attack_modifier_heavy_infantry_stat_description);
		descriptionMap.Add("vehicle_attack_modifier", attack_modifier_ground_vehicle_stat_description);
		descriptionMap.Add("air_attack_modifier", attack_modifier_air_vehicle_stat_description);
		descriptionMap.Add("basic_defense_attack_modifier", attack_modifier_basic_defense_stat_description);
		descriptionMap.Add("advanced_defense_attack_modifier", attack_modifier_advanced_defense_stat_description);
		descriptionMap.Add("experimental_defense_attack_modifier", attack_modifier_experimental_defense_stat_description);
		descriptionMap.Add("air_defense_attack_modifier", attack_modifier_air_defense_stat_description);
		descriptionMap.Add("prototype_infantry_attack_modifier", attack_modifier_prototype_infantry_stat_description);
		descriptionMap.Add("prototype_vehicle_attack_modifier", attack_modifier_prototype_vehicle_stat_description);
		descriptionMap.Add("prototype_air_attack_modifier", attack_modifier_prototype_air_stat_description);
		descriptionMap.Add("prototype_sniper_attack_modifier", attack_modifier_prototype_sniper_stat_description);
		descriptionMap.Add("light_infantry_defense_modifier", defense_modifier_light_infantry_stat_description);
		descriptionMap.Add("heavy_infantry_defense_modifier", defense_modifier_heavy_infantry_stat_description);
		descriptionMap.Add("vehicle_defense_modifier", defense_modifier_ground_vehicle_stat_description);
		// The stat type air_defense_modifier maps to the air vehicle defense key, not to the air
		// defense category. Keep this pairing in mind before reusing the name elsewhere.
		descriptionMap.Add("air_defense_modifier", defense_modifier_air_vehicle_stat_description);
		descriptionMap.Add("basic_defense_defense_modifier", defense_modifier_basic_defense_stat_description);
		descriptionMap.Add("advanced_defense_defense_modifier", defense_modifier_advanced_defense_stat_description);
		descriptionMap.Add("experimental_defense_defense_modifier", defense_modifier_experimental_defense_stat_description);
		// The defense of the air defense category needs air_defense_defense_modifier, with defense
		// repeated.
		descriptionMap.Add("air_defense_defense_modifier", defense_modifier_air_defense_stat_description);
		descriptionMap.Add("prototype_infantry_defense_modifier", defense_modifier_prototype_infantry_stat_description);
		descriptionMap.Add("prototype_vehicle_defense_modifier", defense_modifier_prototype_vehicle_stat_description);
		descriptionMap.Add("prototype_air_defense_modifier", defense_modifier_prototype_air_stat_description);
		descriptionMap.Add("prototype_sniper_defense_modifier", defense_modifier_prototype_sniper_stat_description);
		descriptionMap.Add("light_infantry_health_modifier", health_modifier_light_infantry_stat_description);
		descriptionMap.Add("heavy_infantry_health_modifier", health_modifier_heavy_infantry_stat_description);
		descriptionMap.Add("vehicle_health_modifier", health_modifier_ground_vehicle_stat_description);
		descriptionMap.Add("air_health_modifier", health_modifier_air_vehicle_stat_description);
		descriptionMap.Add("basic_defense_health_modifier", health_modifier_basic_defense_stat_description);
		descriptionMap.Add("advanced_defense_health_modifier", health_modifier_advanced_defense_stat_description);
		descriptionMap.Add("experimental_defense_health_modifier", health_modifier_experimental_defense_stat_description);
		descriptionMap.Add("air_defense_health_modifier", health_modifier_air_defense_stat_description);
		descriptionMap.Add("prototype_infantry_health_modifier", health_modifier_prototype_infantry_stat_description);
		descriptionMap.Add("prototype_vehicle_health_modifier", health_modifier_prototype_vehicle_stat_description);
		descriptionMap.Add("prototype_air_health_modifier", health_modifier_prototype_air_stat_description);
		descriptionMap.Add("prototype_sniper_health_modifier", health_modifier_prototype_sniper_stat_description);
		descriptionMap.Add("unit_speed_modifier", unit_speed_modifier_stat_description);
		// t0 appears only for basic defenses. Every other category starts at t1.
		descriptionMap.Add("basic_defense_t0_cost_modifier", cost_modifier_basic_defense_tier_0_stat_description);
		descriptionMap.Add("light_infantry_t1_cost_modifier", cost_modifier_light_infantry_tier_1_stat_description);
		descriptionMap.Add("heavy_infantry_t1_cost_modifier", cost_modifier_heavy_infantry_tier_1_stat_description);
		descriptionMap.Add("vehicle_t1_cost_modifier", cost_modifier_ground_vehicle_tier_1_stat_description);
		descriptionMap.Add("air_t1_cost_modifier", cost_modifier_air_vehicle_tier_1_stat_description);
		descriptionMap.Add("basic_defense_t1_cost_modifier", cost_modifier_basic_defense_tier_1_stat_description);
		descriptionMap.Add("advanced_defense_t1_cost_modifier", cost_modifier_advanced_defense_tier_1_stat_description);
		descriptionMap.Add("experimental_defense_t1_cost_modifier", cost_modifier_experimental_defense_tier_1_stat_description);
		descriptionMap.Add("air_defense_t1_cost_modifier", cost_modifier_air_defense_tier_1_stat_description);
		descriptionMap.Add("light_infantry_t2_cost_modifier", cost_modifier_light_infantry_tier_2_stat_description);
		descriptionMap.Add("heavy_infantry_t2_cost_modifier", cost_modifier_heavy_infantry_tier_2_stat_description);
		descriptionMap.Add("vehicle_t2_cost_modifier", cost_modifier_ground_vehicle_tier_2_stat_description);
		descriptionMap.Add("air_t2_cost_modifier", cost_modifier_air_vehicle_tier_2_stat_description);
		descriptionMap.Add("basic_defense_t2_cost_modifier", cost_modifier_basic_defense_tier_2_stat_description);
		descriptionMap.Add("advanced_defense_t2_cost_modifier", cost_modifier_advanced_defense_tier_2_stat_description);
		descriptionMap.Add("experimental_defense_t2_cost_modifier", cost_modifier_experimental_defense_tier_2_stat_description);
		descriptionMap.Add("air_defense_t2_cost_modifier", cost_modifier_air_defense_tier_2_stat_description);
		descriptionMap.Add("light_infantry_t3_cost_modifier", cost_modifier_light_infantry_tier_3_stat_description);
		descriptionMap.Add("heavy_infantry_t3_cost_modifier", cost_modifier_heavy_infantry_tier_3_stat_description);
		descriptionMap.Add("vehicle_t3_cost_modifier", cost_modifier_ground_vehicle_tier_3_stat_description);
		descriptionMap.Add("air_t3_cost_modifier", cost_modifier_air_vehicle_tier_3_stat_description);
		descriptionMap.Add("basic_defense_t3_cost_modifier", cost_modifier_basic_defense_tier_3_stat_description);
		descriptionMap.Add("advanced_defense_t3_cost_modifier", cost_modifier_advanced_defense_tier_3_stat_description);
		descriptionMap.Add("experimental_defense_t3_cost_modifier", cost_modifier_experimental_defense_tier_3_stat_description);
		descriptionMap.Add("air_defense_t3_cost_modifier", cost_modifier_air_defense_tier_3_stat_description);
		descriptionMap.Add("light_infantry_t4_cost_modifier", cost_modifier_light_infantry_tier_4_stat_description);
		descriptionMap.Add("heavy_infantry_t4_cost_modifier", cost_modifier_heavy_infantry_tier_4_stat_description);
		descriptionMap.Add("vehicle_t4_cost_modifier", cost_modifier_ground_vehicle_tier_4_stat_description);
		descriptionMap.Add("air_t4_cost_modifier", cost_modifier_air_vehicle_tier_4_stat_description);
		descriptionMap.Add("basic_defense_t4_cost_modifier", cost_modifier_basic_defense_tier_4_stat_description);
		descriptionMap.Add("advanced_defense_t4_cost_modifier", cost_modifier_advanced_defense_tier_4_stat_description);
		descriptionMap.Add("experimental_defense_t4_cost_modifier", cost_modifier_experimental_defense_tier_4_stat_description);
		descriptionMap.Add("air_defense_t4_cost_modifier", cost_modifier_air_defense_tier_4_stat_description);
		descriptionMap.Add("alliance_max_members", alliance_max_members_stat_description);
		descriptionMap.Add("alliance_bonus_cache_modifier", alliance_bonus_cache_modifier_stat_description);
		descriptionMap.Add("alliance_cache_xp_modifier", alliance_cache_xp_modifier_stat_description);
		// The rally and scan lines map to the keys without _stat, so the constants, not rebuilt
		// strings, must be used here.
		descriptionMap.Add("alliance_rally_limit", alliance_rally_limit_description);
		descriptionMap.Add("rally_capacity", rally_capacity_description);
		// The march prefix exists only in the stat type. The constant it maps to is
		// rally_speed_modifier_description.
		descriptionMap.Add("march_rally_speed_modifier", rally_speed_modifier_description);
		descriptionMap.Add("scan_range", scan_range_description);
		descriptionMap.Add("friend_collection_modifier", friend_collection_modifier_description);
	}

	/// <summary>
	/// Returns the localized description for a stat type, or null when the table has no entry.
	/// Example: Get("vehicle_t2_cost_modifier") finds
	/// cost_modifier_ground_vehicle_tier_2_stat_description, whose English text reads Reduces the
	/// cost of producing AFVs, and returns what the language lookup yields for that key. Callers
	/// must handle null, because an unknown stat type is reported only through the log.
	/// </summary>
	public string Get(string statType)
	{
		// Passes this instance's table explicitly. GetTagFromMap works on whatever dictionary it
		// is given, but Get always gives it this one.
		return GetTagFromMap(statType, descriptionMap);
	}

	/// <summary>
	/// Looks statType up in the given table and resolves the key it finds through the language
	/// context. A null statType makes TryGetValue throw ArgumentNullException, so null never
	/// reaches the log line. An empty string is an ordinary key that simply has no entry.
	/// </summary>
	private string GetTagFromMap(string statType, Dictionary<string, string> dictionary)
	{
		// TryGetValue overwrites this in both cases and leaves it null on a miss, so this initial
		// value is never read.
		string entry = null;
		// A miss is handled as missing data, not as an exception. Nothing is thrown, and the
		// method returns before the language lookup, so an absent key is never passed to
		// GetScriptLanguageEntry.
		if (dictionary.TryGetValue(statType, out entry) == false)
		{
			// The message includes the stat type, so the log shows which Add call is missing.
			// Callers of Get see only the null result.
			LogUtils.LogError("No stat description [statType=" + statType + "]");
			return null;
		}
		// Passes the key constant's value to LanguageContext.GetScriptLanguageEntry, not the
		// English text from the Translate attribute. Whatever that call returns goes straight back
		// to the caller of Get.
		return LanguageContext.GetScriptLanguageEntry(entry);
	}
}
