/*
 * Maps each research type to a localization key and turns that key into display text on request.
 * Each description is a const string whose value is the key, with a Translate attribute beside it
 * carrying the English sentence. The constructor fills a dictionary from research type to key. Get
 * looks the type up there, passes the key to LanguageContext.GetScriptLanguageEntry and returns
 * null when the type has no entry. Several drone research types share one key, so they show the
 * same text; the map stores keys only, and translation runs on every Get call.
 */
using System.Collections.Generic;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;




/// <summary>
/// An instance holds only the key map, which is rebuilt in full each time the class is constructed.
/// The constants are const, so they are static by nature and can be read without an instance, for
/// example as attribute arguments or as keys passed straight to the language lookup.
/// </summary>
public class ResearchDescriptions
{
	/// <summary>
	/// Each entry pairs a Translate attribute with a const holding the lookup key. Get sends only
	/// the key to LanguageContext, never the attribute sentence. A const value is compiled into
	/// every place that reads it, so changing a string here changes the key that callers send.
	/// </summary>
	[Translate("Improves the amount and accuracy of information gathered when sending a scout deployment.")]
	public const string offensive_scouting_description = "offensive_scouting_description";
	/// <summary>
	/// Troop training covers both infantry classes trained in the Barracks, and automated factories
	/// at the next entry covers both vehicle classes built in the Factory. The offensive entries
	/// below work over four unit classes: Light Infantry, Heavy Infantry, Ground Vehicles and Air
	/// Vehicles.
	/// </summary>
	[Translate("Increases the training speed of Light and Heavy Infantry units in your Barracks.")]
	public const string offensive_troop_training_description = "offensive_troop_training_description";
	[Translate("Increases the production speed of Ground and Air Vehicles in your Factory.")]
	public const string offensive_automated_factories_description = "offensive_automated_factories_description";
	/// <summary>
	/// The four attack entries and the four defense entries after them each name exactly one of the
	/// four unit classes. The class appears in both the key and the text, unlike the health entries
	/// further down.
	/// </summary>
	[Translate("Increases the attack value of your Light Infantry.")]
	public const string offensive_light_infantry_attack_description = "offensive_light_infantry_attack_description";
	[Translate("Increases the attack value of your Heavy Infantry.")]
	public const string offensive_heavy_infantry_attack_description = "offensive_heavy_infantry_attack_description";
	[Translate("Increases the attack value of your Ground Vehicles.")]
	public const string offensive_ground_vehicle_attack_description = "offensive_ground_vehicle_attack_description";
	[Translate("Increases the attack value of your Air Vehicles.")]
	public const string offensive_air_vehicle_attack_description = "offensive_air_vehicle_attack_description";
	[Translate("Increases the defense value of your Light Infantry.")]
	public const string offensive_light_infantry_defense_description = "offensive_light_infantry_defense_description";
	[Translate("Increases the defense value of your Heavy Infantry.")]
	public const string offensive_heavy_infantry_defense_description = "offensive_heavy_infantry_defense_description";
	[Translate("Increases the defense value of your Ground Vehicles.")]
	public const string offensive_ground_vehicle_defense_description = "offensive_ground_vehicle_defense_description";
	[Translate("Increases the defense value of your Air Vehicles.")]
	public const string offensive_air_vehicle_defense_description = "offensive_air_vehicle_defense_description";
	/// <summary>
	/// The unlock texts describe a counter cycle: Light Infantry beats Heavy Infantry, Heavy
	/// Infantry beats Ground Vehicles, and Ground Vehicles beat Light Infantry. All three are weak
	/// against Defenses, while Air Vehicles beat Defenses and lose to everything else. The same
	/// sentences appear again at tiers 3 and 4, so a wording change has to be made in all three
	/// tiers.
	/// </summary>
	[Translate("Allows the Barracks to train tier 2 Light Infantry units. Light Infantry are strong against Heavy Infantry but weak against Defenses.")]
	public const string offensive_unlock_light_infantry_tier_2_description = "offensive_unlock_light_infantry_tier_2_description";
	[Translate("Allows the Barracks to train tier 2 Heavy Infantry units. Heavy Infantry are strong against Ground Vehicles but weak against Defenses.")]
	public const string offensive_unlock_heavy_infantry_tier_2_description = "offensive_unlock_heavy_infantry_tier_2_description";
	[Translate("Allows the Factory to produce tier 2 Ground Vehicles. Ground Vehicles are strong against Light Infantry but weak against Defenses.")]
	public const string offensive_unlock_ground_vehicle_tier_2_description = "offensive_unlock_ground_vehicle_tier_2_description";
	[Translate("Allows the Factory to produce the tier 2 Air Vehicles. Air Vehicles are strong against Defenses but weak against all other unit types.")]
	public const string offensive_unlock_air_vehicle_tier_2_description = "offensive_unlock_air_vehicle_tier_2_description";
	/// <summary>
	/// The health entries name the unit class only in their text. First aid is for Light Infantry,
	/// heavy armor for Heavy Infantry, field repairs for Ground Vehicles and redundant systems for
	/// Air Vehicles, so the key alone does not show which class is meant.
	/// </summary>
	[Translate("Increases the health of your Light Infantry.")]
	public const string offensive_first_aid_description = "offensive_first_aid_description";
	[Translate("Increases the health of your Heavy Infantry.")]
	public const string offensive_heavy_armor_description = "offensive_heavy_armor_description";
	[Translate("Increases the health of your Ground Vehicles.")]
	public const string offensive_field_repairs_description = "offensive_field_repairs_description";
	[Translate("Increases the health of your Air Vehicles.")]
	public const string offensive_redundant_systems_description = "offensive_redundant_systems_description";
	/// <summary>
	/// The tier 3 sentences repeat the tier 2 counter wording and differ only in the tier number.
	/// Each key still gets its own entry, so translators see a separate string for every tier.
	/// </summary>
	[Translate("Allows the Barracks to train tier 3 Light Infantry units. Light Infantry are strong against Heavy Infantry but weak against defenses.")]
	public const string offensive_unlock_light_infantry_tier_3_description = "offensive_unlock_light_infantry_tier_3_description";
	[Translate("Allows the Barracks to train tier 3 Heavy Infantry units. Heavy Infantry are strong against Ground Vehicles but weak against defenses.")]
	public const string offensive_unlock_heavy_infantry_tier_3_description = "offensive_unlock_heavy_infantry_tier_3_description";
	[Translate("Allows the Factory to produce tier 3 Ground Vehicles. Ground Vehicles are strong against Light Infantry but weak against defenses.")]
	public const string offensive_unlock_ground_vehicle_tier_3_description = "offensive_unlock_ground_vehicle_tier_3_description";
	[Translate("Allows the Factory to produce tier 3 Air Vehicles. Air Vehicles are strong against Defenses but weak against all other unit types.")]
	public const string offensive_unlock_air_vehicle_tier_3_description = "offensive_unlock_air_vehicle_tier_3_description";
	/// <summary>
	/// Deployment tactics and reactive armor apply to all four unit classes at once. They differ
	/// from the per-class attack and defense entries above, which each cover a single class.
	/// </summary>
	[Translate("Increases attack value of all Infantry and Vehicles.")]
	public const string offensive_deployment_tactics_description = "offensive_deployment_tactics_description";
	[Translate("Increases defence value of all Infantry and Vehicles.")]
	public const string offensive_reactive_armor_description = "offensive_reactive_armor_description";
	/// <summary>
	/// The tier 4 unlocks close the offensive tier sequence of 2, 3 and 4. No tier 1 unlock key
	/// exists among these constants, and no tier 1 entry appears in the constructor.
	/// </summary>
	[Translate("Allows the Barracks to train tier 4 Light Infantry units. Light Infantry are strong against Heavy Infantry but weak against defenses.")]
	public const string offensive_unlock_light_infantry_tier_4_description = "offensive_unlock_light_infantry_tier_4_description";
	[Translate("Allows the Barracks to train tier 4 Heavy Infantry units. Heavy Infantry are strong against Ground Vehicles but weak against defenses.")]
	public const string offensive_unlock_heavy_infantry_tier_4_description = "offensive_unlock_heavy_infantry_tier_4_description";
	[Translate("Allows the Factory to produce tier 4 Ground Vehicles. Ground Vehicles are strong against Light Infantry but weak against defenses.")]
	public const string offensive_unlock_ground_vehicle_tier_4_description = "offensive_unlock_ground_vehicle_tier_4_description";
	[Translate("Allows the Factory to produce the tier 4 Air Vehicles. Air Vehicles are strong against Defenses but weak against all other unit types.")]
	public const string offensive_unlock_air_vehicle_tier_4_description = "offensive_unlock_air_vehicle_tier_4_description";
	/// <summary>
	/// These two hero bonuses apply only when the hero travels with the deployment. The operations
	/// hero entries further down use a different condition: the hero must be in the command post,
	/// and the bonus goes to the facility.
	/// </summary>
	[Translate("Increase the attack of your units when your hero is present in their deployment.")]
	public const string offensive_hero_troop_attack_description = "offensive_hero_troop_attack_description";
	[Translate("Increase the defense of your units when your hero is present in their deployment.")]
	public const string offensive_hero_troop_defense_description = "offensive_hero_troop_defense_description";


	/// <summary>
	/// The turret attack entry covers facility Turrets only. The strategist and reinforced
	/// fortifications entries below cover all Defenses. Fortified defenses is about how many
	/// stationed deployments are allowed at once, not about defense stats.
	/// </summary>
	[Translate("Increases the attack value of all facility Turrets.")]
	public const string defensive_turret_attack_description = "defensive_turret_attack_description";
	[Translate("Increase the number of simultaneous stationed deployments allowed.")]
	public const string defensive_fortified_defenses_description = "defensive_fortified_defenses_description";
	/// <summary>
	/// The defensive unlocks come in sets of four, and each set names every one of the four unit
	/// classes as a target exactly once. This set holds Buckshot for Light Infantry, Heavy
	/// Ammunition for Air Vehicles, Armor Piercing for Ground Vehicles and High Explosive for Heavy
	/// Infantry.
	/// </summary>
	[Translate("Unlocks the Buckshot Ammunition, effective against Light Infantry.")]
	public const string defensive_unlock_buckshot_description = "defensive_unlock_buckshot_description";
	[Translate("Unlocks the Heavy Ammunition, effective against Air Vehicles.")]
	public const string defensive_unlock_heavyammunition_description = "defensive_unlock_heavyammunition_description";
	[Translate("Unlocks the Armor Piercing Ammunition, effective against Ground Vehicles.")]
	public const string defensive_unlock_armorpiercingammunition_description = "defensive_unlock_armorpiercingammunition_description";
	[Translate("Unlocks the High Explosive Ammunition, effective against Heavy Infantry.")]
	public const string defensive_unlock_highexplosiveammunition_description = "defensive_unlock_highexplosiveammunition_description";
	/// <summary>
	/// The salvaging entries run from tier 1 to tier 4, with one key per tier. Each one sits
	/// between the unlock sets, and the constructor maps each salvaging research type to its own
	/// key.
	/// </summary>
	[Translate("Allows salvaging of destroyed tier 1 Defenses.")]
	public const string defensive_defense_salvaging_1_description = "defensive_defense_salvaging_1_description";
	/// <summary>
	/// The second unlock set is Bio Grenades for Light Infantry, Frag Grenades for Heavy Infantry,
	/// Caltrops for Ground Vehicles and Flak Launchers for Air Vehicles.
	/// </summary>
	[Translate("Unlocks the Bio Grenades, effective against Light Infantry.")]
	public const string defensive_unlock_biogrenades_description = "defensive_unlock_biogrenades_description";
	[Translate("Unlocks the Frag Grenades, effective against Heavy Infantry.")]
	public const string defensive_unlock_fraggrenades_description = "defensive_unlock_fraggrenades_description";
	[Translate("Unlocks the Caltrops, effective against Ground Vehicles.")]
	public const string defensive_unlock_caltrops_description = "defensive_unlock_caltrops_description";
	[Translate("Unlocks the Flak Launchers, effective against Air Vehicles.")]
	public const string defensive_unlock_flaklaunchers_description = "defensive_unlock_flaklaunchers_description";
	/// <summary>
	/// Strategist raises attack and reinforced fortifications raises defense, and both apply to
	/// every Defense, not only Turrets.
	/// </summary>
	[Translate("Increases the attack value of all Defenses.")]
	public const string defensive_defense_strategist_description = "defensive_defense_strategist_description";
	[Translate("Increases the defensive value of all Defenses.")]
	public const string defensive_reinforced_fortifications_description = "defensive_reinforced_fortifications_description";
	[Translate("Allows salvaging of destroyed tier 2 Defenses.")]
	public const string defensive_defense_salvaging_2_description = "defensive_defense_salvaging_2_description";
	/// <summary>
	/// The third unlock set is Razor Wire for Light Infantry, Air Burst Rounds for Air Vehicles,
	/// Anti Vehicle Mines for Ground Vehicles and Combat Drone for Heavy Infantry.
	/// </summary>
	[Translate("Unlocks Razor Wire, effective against Light Infantry.")]
	public const string defensive_unlock_razorwire_description = "defensive_unlock_razorwire_description";
	[Translate("Unlocks Air Burst Rounds, effective against Air Vehicles.")]
	public const string defensive_unlock_airburstrounds_description = "defensive_unlock_airburstrounds_description";
	[Translate("Unlocks Anti Vehicles Mines, effective against Ground Vehicles.")]
	public const string defensive_unlock_antivehiclemines_description = "defensive_unlock_antivehiclemines_description";
	[Translate("Unlocks Combat Drone, effective against Heavy Infantry.")]
	public const string defensive_unlock_combatdrone_description = "defensive_unlock_combatdrone_description";
	[Translate("Allows salvaging of destroyed tier 3 Defenses.")]
	public const string defensive_defense_salvaging_3_description = "defensive_defense_salvaging_3_description";
	/// <summary>
	/// The fourth unlock set is Phosphorus for Light Infantry, Laser for Ground Vehicles, High
	/// Velocity for Air Vehicles and Electromagnetic Pulse for Heavy Infantry. The key spells
	/// phosporus as written, and the constructor's research type uses that same spelling.
	/// </summary>
	[Translate("Unlocks Phosphorus Ammunition, effective against Light Infantry.")]
	public const string defensive_unlock_phosporus_ammunition_description = "defensive_unlock_phosporus_ammunition_description";
	[Translate("Unlocks Laser Ammunition, effective against Ground Vehicles.")]
	public const string defensive_unlock_laser_ammunition_description = "defensive_unlock_laser_ammunition_description";
	[Translate("Unlocks High Velocity Ammunition, effective against Air Vehicles.")]
	public const string defensive_unlock_high_velocity_ammunition_description = "defensive_unlock_high_velocity_ammunition_description";
	[Translate("Unlocks Electromagnetic Pulse Ammunition, effective against Heavy Infantry.")]
	public const string defensive_unlock_electromagnetic_pulse_ammunition_description = "defensive_unlock_electromagnetic_pulse_ammunition_description";
	[Translate("Allows salvaging of destroyed tier 4 Defenses.")]
	public const string defensive_defense_salvaging_4_description = "defensive_defense_salvaging_4_description";




	/// <summary>
	/// The operations entries ending in knowledge describe timed boosts that the Commander turns on
	/// for a period. Entries without that suffix, such as operations_research two entries down,
	/// describe standing boosts. The names are close, so keep the two kinds of key apart when
	/// editing.
	/// </summary>
	[Translate("Allows the Commander to boost the research speed for a period of time.")]
	public const string operations_research_knowledge_description = "operations_research_knowledge_description";
	[Translate("Boosts your structure construction speed.")]
	public const string operations_construction_description = "operations_construction_description";
	[Translate("Allows the Commander to boost the construction speed for a period of time.")]
	public const string operations_construction_knowledge_description = "operations_construction_knowledge_description";
	[Translate("Boosts your research speed.")]
	public const string operations_research_description = "operations_research_description";
	[Translate("Allows the Commander to boost all defenses stats for a period of time.")]
	public const string operations_defensive_coordination_description = "operations_defensive_coordination_description";
	/// <summary>
	/// Defensive production speeds up building defenses. The operations_construction entry above
	/// speeds up structure construction, so the two cover different build queues.
	/// </summary>
	[Translate("Boosts the speed of which defenses are constructed.")]
	public const string operations_defensive_production_description = "operations_defensive_production_description";
	/// <summary>
	/// The three outpost depot unlocks share the same English sentence but keep separate keys. In
	/// the constructor each research type maps one to one to its own key.
	/// </summary>
	[Translate("Allows construction of an additional Outpost.")]
	public const string operations_unlock_outpost_depot_1_description = "operations_unlock_outpost_depot_1_description";
	/// <summary>
	/// Each production boost names one resource and the building that makes it: tech at Black
	/// Markets, food at Geoponic Farms, alloy at Alloy Refineries and oil at Oil Rigs. Neutronium
	/// at Outposts appears further down.
	/// </summary>
	[Translate("Boosts the amount of tech produced at all Black Markets.")]
	public const string operations_tech_production_description = "operations_tech_production_description";
	[Translate("Boosts the amount of food produced at all Geoponic Farms.")]
	public const string operations_food_production_description = "operations_food_production_description";
	/// <summary>
	/// The three deployment slot unlocks each add one Dropship and carry the same meaning under
	/// three separate keys, one for each research type.
	/// </summary>
	[Translate("Unlocks one additional Dropship in the Airstrip.")]
	public const string operations_unlock_deployment_slot_1_description = "operations_unlock_deployment_slot_1_description";
	[Translate("Boosts the amount of alloy produced at all Alloy Refineries.")]
	public const string operations_alloy_production_description = "operations_alloy_production_description";
	[Translate("Boosts the amount of oil produced at all Oil Rigs.")]
	public const string operations_oil_production_description = "operations_oil_production_description";
	/// <summary>
	/// Resource, infantry and factory knowledge, and later outpost and offensive coordination, are
	/// timed Commander boosts like the research and construction knowledge entries above.
	/// </summary>
	[Translate("Allows the Commander to boost all resource gain for a period of time.")]
	public const string operations_resource_knowledge_description = "operations_resource_knowledge_description";
	[Translate("Allows the Commander to boost Infantry training speed for a period of time.")]
	public const string operations_infantry_knowledge_description = "operations_infantry_knowledge_description";
	[Translate("Allows the Commander to boost Factory production speed for a period of time.")]
	public const string operations_factory_knowledge_description = "operations_factory_knowledge_description";
	[Translate("Allows construction of an additional Outpost.")]
	public const string operations_unlock_outpost_depot_2_description = "operations_unlock_outpost_depot_2_description";
	[Translate("Allows construction of an additional Outpost.")]
	public const string operations_unlock_outpost_depot_3_description = "operations_unlock_outpost_depot_3_description";
	/// <summary>
	/// Medical efficiency covers both healing troops and repairing vehicles under one key.
	/// </summary>
	[Translate("Boosts the speed at which injured troops are healed and damaged vehicles are repaired.")]
	public const string operations_medical_efficiency_description = "operations_medical_efficiency_description";
	/// <summary>
	/// Alien extractions changes the chance of loot from Alien sectors. Troop load changes how much
	/// all units carry, and gathering speed changes the collection rate at gathering locations.
	/// </summary>
	[Translate("Increase the chance of gaining loot when defeating or destroying Alien sectors.")]
	public const string operations_alien_extractions_description = "operations_alien_extractions_description";
	[Translate("Increases the capacity of resources that all units can carry.")]
	public const string operations_troop_load_description = "operations_troop_load_description";
	/// <summary>
	/// The facility hero bonuses require the hero to be in the command post. Compare the offensive
	/// hero entries, which require the hero to be in the deployment.
	/// </summary>
	[Translate("Increases the attack value of your facility when your hero is in the command post.")]
	public const string operations_hero_facility_attack_description = "operations_hero_facility_attack_description";
	[Translate("Increases the defense value of your facility when your hero is in the command post.")]
	public const string operations_hero_facility_defense_description = "operations_hero_facility_defense_description";
	[Translate("Increases the speed at which resources are collected from gathering locations.")]
	public const string operations_gathering_speed_description = "operations_gathering_speed_description";
	[Translate("Allows the Commander to boost resources gained from outposts for a period of time.")]
	public const string operations_outpost_knowledge_description = "operations_outpost_knowledge_description";
	[Translate("Unlocks one additional Dropship in the Airstrip.")]
	public const string operations_unlock_deployment_slot_2_description = "operations_unlock_deployment_slot_2_description";
	[Translate("Boosts the amount of neutronium produced at all Outposts.")]
	public const string operations_outpost_production_description = "operations_outpost_production_description";
	[Translate("Allows the Commander to boost all offensive deployments for a period of time.")]
	public const string operations_offensive_coordination_description = "operations_offensive_coordination_description";
	[Translate("Unlocks one additional dropship in the Airstrip.")]
	public const string operations_unlock_deployment_slot_3_description = "operations_unlock_deployment_slot_3_description";




	/// <summary>
	/// Each drone command key is numbered one below the level its text states. Worked through:
	/// ResearchType.drone_command_3 maps to drone_drone_command_3_description, which reads level 4,
	/// so command_1 through command_6 cover levels 2 through 7. The keys carry a doubled drone
	/// prefix that the research type names do not.
	/// </summary>
	[Translate("Upgrades your Drone to level 2, increasing any deployment rewards.")]
	public const string drone_drone_command_1_description = "drone_drone_command_1_description";
	[Translate("Upgrades your Drone to level 3, increasing any deployment rewards.")]
	public const string drone_drone_command_2_description = "drone_drone_command_2_description";
	[Translate("Upgrades your Drone to level 4, increasing any deployment rewards.")]
	public const string drone_drone_command_3_description = "drone_drone_command_3_description";
	[Translate("Upgrades your Drone to level 5, increasing any deployment rewards.")]
	public const string drone_drone_command_4_description = "drone_drone_command_4_description";
	[Translate("Upgrades your Drone to level 6, increasing any deployment rewards.")]
	public const string drone_drone_command_5_description = "drone_drone_command_5_description";
	[Translate("Upgrades your Drone to level 7, increasing any deployment rewards.")]
	public const string drone_drone_command_6_description = "drone_drone_command_6_description";
	/// <summary>
	/// From here on, one drone description can serve several ranks. The constructor maps
	/// power_cell_1 and power_cell_2 both to this key, so every rank shows the same sentence. A
	/// text for each rank would need a new constant and a change to the matching Add line.
	/// </summary>
	[Translate("Decreases the cooldown between drone deployments.")]
	public const string drone_power_cell_description = "drone_power_cell_description";
	[Translate("Your Drone has a chance to locate shards when deployed.")]
	public const string drone_shard_detector_description = "drone_shard_detector_description";
	/// <summary>
	/// Scanners 1 to 3 share this key, and weapons mk1 to mk3 share the next one. All ranks of each
	/// line therefore show identical text.
	/// </summary>
	[Translate("The Drone has a higher chance when searching for neutronium.")]
	public const string drone_scanners_description = "drone_scanners_description";
	[Translate("The Drone has a higher chance of victory in combat.")]
	public const string drone_weapons_description = "drone_weapons_description";
	/// <summary>
	/// Support 1 to 3 all map to this one constant in the constructor.
	/// </summary>
	[Translate("The Drone has a higher chance of rescuing units.")]
	public const string drone_support_description = "drone_suppport_description";
	/// <summary>
	/// Advanced and experimental capabilities both map to this key, so the two differently named
	/// research types show the same sentence.
	/// </summary>
	[Translate("The Drone has a chance to double the mission reward.")]
	public const string drone_capabilities_description = "drone_capabilities_description";


	/// <summary>
	/// The special efficiency entries come in four tiers for each of three producers: Barracks,
	/// Factory and Defenses. Each tier and producer pair has its own key, and the text names the
	/// tier it reduces.
	/// </summary>
	[Translate("Reduces the resource cost of training tier 1 Light and Heavy infantry.")]
	public const string special_barracks_efficiency_1_description = "special_barracks_efficiency_1_description";
	[Translate("Reduces the resource cost of producing tier 1 Ground and Air Vehicles.")]
	public const string special_factory_efficiency_1_description = "special_factory_efficiency_1_description";
	[Translate("Reduces the resource cost of producing tier 1 Defenses.")]
	public const string special_defense_efficiency_1_description = "special_defense_efficiency_1_description";
	/// <summary>
	/// Deployment speed and deployment size each have a level 1 and a level 2 key with identical
	/// sentences. They are kept apart so each research type has its own entry.
	/// </summary>
	[Translate("Increases the speed of all deployments.")]
	public const string special_deployment_speed_1_description = "special_deployment_speed_1_description";
	[Translate("Increases the size of all deployments.")]
	public const string special_deployment_size_1_description = "special_deployment_size_1_description";
	[Translate("Reduces the resource cost of training tier 2 Light and Heavy infantry.")]
	public const string special_barracks_efficiency_2_description = "special_barracks_efficiency_2_description";
	[Translate("Reduces the resource cost of producing tier 2 Ground and Air Vehicles.")]
	public const string special_factory_efficiency_2_description = "special_factory_efficiency_2_description";
	[Translate("Reduces the resource cost of producing tier 2 Defenses.")]
	public const string special_defense_efficiency_2_description = "special_defense_efficiency_2_description";
	/// <summary>
	/// Both trade entries concern sending resources to Alliance members: one lowers the tax rate on
	/// the transfer, and the other raises how much can be sent.
	/// </summary>
	[Translate("Reduces the tax rate when sending Resources to Alliance members.")]
	public const string special_trade_tax_reduction_description = "special_trade_tax_reduction_description";
	[Translate("Increase the amount of resources you can send to your Alliance members.")]
	public const string special_trade_capacity_increase_description = "special_trade_capacity_increase_description";
	[Translate("Increase the rate of production of all Resources.")]
	public const string special_resource_generation_description = "special_resource_generation_description";
	[Translate("Reduces the resource cost of training tier 3 Light and Heavy Infantry.")]
	public const string special_barracks_efficiency_3_description = "special_barracks_efficiency_3_description";
	[Translate("Reduces the resource cost of producing tier 3 Ground and Air Vehicles.")]
	public const string special_factory_efficiency_3_description = "special_factory_efficiency_3_description";
	[Translate("Reduces the resource cost of producing tier 3 Defenses.")]
	public const string special_defense_efficiency_3_description = "special_defense_efficiency_3_description";
	/// <summary>
	/// The three capacity entries cover the Barracks training queue, the Factory production queue,
	/// and reinforcements held in Security Stations and Outposts.
	/// </summary>
	[Translate("Increases the size of the training queue in your Barracks.")]
	public const string special_troop_training_capacity_description = "special_troop_training_capacity_description";
	[Translate("Increases the size of the production queue in your Factory.")]
	public const string special_production_capacity_description = "special_production_capacity_description";
	[Translate("Increases the capacity of reinforcements you can hold in your Security Stations and Outposts.")]
	public const string special_reinforcement_capacity_description = "special_reinforcement_capacity_description";
	[Translate("Increases the speed of all deployments.")]
	public const string special_deployment_speed_2_description = "special_deployment_speed_2_description";
	[Translate("Increases the size of all deployments.")]
	public const string special_deployment_size_2_description = "special_deployment_size_2_description";
	[Translate("Reduces the resource cost of training tier 4 Light and Heavy Infantry.")]
	public const string special_barracks_efficiency_4_description = "special_barracks_efficiency_4_description";
	[Translate("Reduces the resource cost of producing tier 4 Ground and Air Vehicles.")]
	public const string special_factory_efficiency_4_description = "special_factory_efficiency_4_description";
	[Translate("Reduces the resource cost of producing tier 4 Defenses.")]
	public const string special_defense_efficiency_4_description = "special_defense_efficiency_4_description";
	/// <summary>
	/// The efficiency entries follow the special group without a gap. The constructor adds rally
	/// capacity before rally speed, the reverse of the order here, and this has no effect because
	/// lookup does not depend on insertion order.
	/// </summary>
	[Translate("Increases the number of allies that can help you reduce timers.")]
	public const string efficiency_alliance_help_description = "efficiency_alliance_help_description";
	[Translate("Increases the speed of your rallies on the world map.")]
	public const string efficiency_rally_speed_description = "efficiency_rally_speed_description";
	[Translate("Increases the number of troops that can be added to your rallies.")]
	public const string efficiency_rally_capacity_description = "efficiency_rally_capacity_description";
	[Translate("Increases the number of sectors you can scan on the world map.")]
	public const string efficiency_scan_range_description = "efficiency_scan_range_description";
	/// <summary>
	/// The specialized entries cover three unit families, Mech, Prototype and Alien, each with
	/// attack, defense and health. That makes nine keys, each mapped one to one in the constructor.
	/// </summary>
	[Translate("Increases the attack of all Mech units.")]
	public const string specialized_mech_attack_description = "specialized_mech_attack_description";
	[Translate("Increases the defense of all Mech units.")]
	public const string specialized_mech_defense_description = "specialized_mech_defense_description";
	[Translate("Increases the health of all Mech units.")]
	public const string specialized_mech_health_description = "specialized_mech_health_description";
	[Translate("Increases the attack of all Prototype units.")]
	public const string specialized_prototype_attack_description = "specialized_prototype_attack_description";
	[Translate("Increases the defense of all Prototype units.")]
	public const string specialized_prototype_defense_description = "specialized_prototype_defense_description";
	[Translate("Increases the health of all Prototype units.")]
	public const string specialized_prototype_health_description = "specialized_prototype_health_description";
	[Translate("Increases the attack of all Alien units.")]
	public const string specialized_alien_attack_description = "specialized_alien_attack_description";
	[Translate("Increases the defense of all Alien units.")]
	public const string specialized_alien_defense_description = "specialized_alien_defense_description";
	[Translate("Increases the health of all Alien units.")]
	public const string specialized_alien_health_description = "specialized_alien_health_description";


    /// <summary>
    /// The map's keys are research types and its values are localization keys. It is created at
    /// declaration, so it exists before the constructor body runs. It is filled only in the
    /// constructor and not changed anywhere else in this class. Values may repeat across types, but
    /// each research type can appear only once.
    /// </summary>
    private Dictionary<ResearchType, string> descriptionMap = new Dictionary<ResearchType, string>();
    
	/// <summary>
	/// Dictionary.Add throws ArgumentException when the key is already present, so listing a
	/// research type twice makes construction fail. A research type left out does not fail here;
	/// Get simply returns null for it.
	/// </summary>
	public ResearchDescriptions()
	{
        // The offensive block follows the order of the offensive constants, one type to one key.
        descriptionMap.Add(ResearchType.offensive_scouting,                                  offensive_scouting_description);
        descriptionMap.Add(ResearchType.offensive_troop_training,                            offensive_troop_training_description);
        descriptionMap.Add(ResearchType.offensive_automated_factories,                       offensive_automated_factories_description);
        descriptionMap.Add(ResearchType.offensive_light_infantry_attack,                     offensive_light_infantry_attack_description);
        descriptionMap.Add(ResearchType.offensive_heavy_infantry_attack,                     offensive_heavy_infantry_attack_description);
        descriptionMap.Add(ResearchType.offensive_ground_vehicle_attack,                     offensive_ground_vehicle_attack_description);
        descriptionMap.Add(ResearchType.offensive_air_vehicle_attack,                        offensive_air_vehicle_attack_description);
        descriptionMap.Add(ResearchType.offensive_light_infantry_defense,                    offensive_light_infantry_defense_description);
        descriptionMap.Add(ResearchType.offensive_heavy_infantry_defense,                    offensive_heavy_infantry_defense_description);
        descriptionMap.Add(ResearchType.offensive_ground_vehicle_defense,                    offensive_ground_vehicle_defense_description);
        descriptionMap.Add(ResearchType.offensive_air_vehicle_defense,                       offensive_air_vehicle_defense_description);
        descriptionMap.Add(ResearchType.offensive_unlock_light_infantry_tier_2,              offensive_unlock_light_infantry_tier_2_description);
        descriptionMap.Add(ResearchType.offensive_unlock_heavy_infantry_tier_2,              offensive_unlock_heavy_infantry_tier_2_description);
        descriptionMap.Add(ResearchType.offensive_unlock_ground_vehicle_tier_2,              offensive_unlock_ground_vehicle_tier_2_description);
        descriptionMap.Add(ResearchType.offensive_unlock_air_vehicle_tier_2,                 offensive_unlock_air_vehicle_tier_2_description);
        descriptionMap.Add(ResearchType.offensive_first_aid,                                 offensive_first_aid_description);
        descriptionMap.Add(ResearchType.offensive_heavy_armor,                               offensive_heavy_armor_description);
        descriptionMap.Add(ResearchType.offensive_field_repairs,                             offensive_field_repairs_description);
        descriptionMap.Add(ResearchType.offensive_redundant_systems,                         offensive_redundant_systems_description);
        descriptionMap.Add(ResearchType.offensive_unlock_light_infantry_tier_3,              offensive_unlock_light_infantry_tier_3_description);
        descriptionMap.Add(ResearchType.offensive_unlock_heavy_infantry_tier_3,              offensive_unlock_heavy_infantry_tier_3_description);
        descriptionMap.Add(ResearchType.offensive_unlock_ground_vehicle_tier_3,              offensive_unlock_ground_vehicle_tier_3_description);
        descriptionMap.Add(ResearchType.offensive_unlock_air_vehicle_tier_3,                 offensive_unlock_air_vehicle_tier_3_description);
        descriptionMap.Add(ResearchType.offensive_deployment_tactics,                        offensive_deployment_tactics_description);
        descriptionMap.Add(ResearchType.offensive_reactive_armor,                            offensive_reactive_armor_description);
        descriptionMap.Add(ResearchType.offensive_unlock_light_infantry_tier_4,              offensive_unlock_light_infantry_tier_4_description);
        descriptionMap.Add(ResearchType.offensive_unlock_heavy_infantry_tier_4,              offensive_unlock_heavy_infantry_tier_4_description);
        descriptionMap.Add(ResearchType.offensive_unlock_ground_vehicle_tier_4,              offensive_unlock_ground_vehicle_tier_4_description);
        descriptionMap.Add(ResearchType.offensive_unlock_air_vehicle_tier_4,                 offensive_unlock_air_vehicle_tier_4_description);
        descriptionMap.Add(ResearchType.offensive_hero_troop_attack,                         offensive_hero_troop_attack_description);
        descriptionMap.Add(ResearchType.offensive_hero_troop_defense,                        offensive_hero_troop_defense_description);
        // The defensive block maps every defensive research type to its own key, including the
        // four salvaging tiers.
        descriptionMap.Add(ResearchType.defensive_turret_attack,                             defensive_turret_attack_description);
        descriptionMap.Add(ResearchType.defensive_fortified_defenses,                        defensive_fortified_defenses_description);
        descriptionMap.Add(ResearchType.defensive_unlock_buckshot,                           defensive_unlock_buckshot_description);
        descriptionMap.Add(ResearchType.defensive_unlock_heavyammunition,                    defensive_unlock_heavyammunition_description);
        descriptionMap.Add(ResearchType.defensive_unlock_armorpiercingammunition,            defensive_unlock_armorpiercingammunition_description);
        descriptionMap.Add(ResearchType.defensive_unlock_highexplosiveammunition,            defensive_unlock_highexplosiveammunition_description);
        descriptionMap.Add(ResearchType.defensive_defense_salvaging_1,                       defensive_defense_salvaging_1_description);
        descriptionMap.Add(ResearchType.defensive_unlock_biogrenades,                        defensive_unlock_biogrenades_description);
        descriptionMap.Add(ResearchType.defensive_unlock_fraggrenades,                       defensive_unlock_fraggrenades_description);
        descriptionMap.Add(ResearchType.defensive_unlock_caltrops,                           defensive_unlock_caltrops_description);
        descriptionMap.Add(ResearchType.defensive_unlock_flaklaunchers,                      defensive_unlock_flaklaunchers_description);
        descriptionMap.Add(ResearchType.defensive_defense_strategist,                        defensive_defense_strategist_description);
        descriptionMap.Add(ResearchType.defensive_reinforced_fortifications,                 defensive_reinforced_fortifications_description);
        descriptionMap.Add(ResearchType.defensive_defense_salvaging_2,                       defensive_defense_salvaging_2_description);
        descriptionMap.Add(ResearchType.defensive_unlock_razorwire,                          defensive_unlock_razorwire_description);
        descriptionMap.Add(ResearchType.defensive_unlock_airburstrounds,                     defensive_unlock_airburstrounds_description);
        descriptionMap.Add(ResearchType.defensive_unlock_antivehiclemines,                   defensive_unlock_antivehiclemines_description);
        descriptionMap.Add(ResearchType.defensive_unlock_combatdrone,                        defensive_unlock_combatdrone_description);
        descriptionMap.Add(ResearchType.defensive_defense_salvaging_3,                       defensive_defense_salvaging_3_description);
        descriptionMap.Add(ResearchType.defensive_unlock_phosporus_ammunition,               defensive_unlock_phosporus_ammunition_description);
        descriptionMap.Add(ResearchType.defensive_unlock_laser_ammunition,                   defensive_unlock_laser_ammunition_description);
        descriptionMap.Add(ResearchType.defensive_unlock_high_velocity_ammunition,           defensive_unlock_high_velocity_ammunition_description);
        descriptionMap.Add(ResearchType.defensive_unlock_electromagnetic_pulse_ammunition,   defensive_unlock_electromagnetic_pulse_ammunition_description);
        descriptionMap.Add(ResearchType.defensive_defense_salvaging_4,                       defensive_defense_salvaging_4_description);
        // The operations block is one to one as well, including the outpost depot and deployment
        // slot types that share English wording but not keys.
        descriptionMap.Add(ResearchType.operations_research_knowledge,                       operations_research_knowledge_description);
        descriptionMap.Add(ResearchType.operations_construction,                             operations_construction_description);
        descriptionMap.Add(ResearchType.operations_construction_knowledge,                   operations_construction_knowledge_description);
        descriptionMap.Add(ResearchType.operations_research,                                 operations_research_description);
        descriptionMap.Add(ResearchType.operations_defensive_coordination,                   operations_defensive_coordination_description);
        descriptionMap.Add(ResearchType.operations_defensive_production,                     operations_defensive_production_description);
        descriptionMap.Add(ResearchType.operations_unlock_outpost_depot_1,                   operations_unlock_outpost_depot_1_description);
        descriptionMap.Add(ResearchType.operations_tech_production,                          operations_tech_production_description);
        descriptionMap.Add(ResearchType.operations_food_production,                          operations_food_production_description);
        descriptionMap.Add(ResearchType.operations_unlock_deployment_slot_1,                 operations_unlock_deployment_slot_1_description);
        descriptionMap.Add(ResearchType.operations_alloy_production,                         operations_alloy_production_description);
        descriptionMap.Add(ResearchType.operations_oil_production,                           operations_oil_production_description);
        descriptionMap.Add(ResearchType.operations_resource_knowledge,                       operations_resource_knowledge_description);
        descriptionMap.Add(ResearchType.operations_infantry_knowledge,                       operations_infantry_knowledge_description);
        descriptionMap.Add(ResearchType.operations_factory_knowledge,                        operations_factory_knowledge_description);
        descriptionMap.Add(ResearchType.operations_unlock_outpost_depot_2,                   operations_unlock_outpost_depot_2_description);
        descriptionMap.Add(ResearchType.operations_unlock_outpost_depot_3,                   operations_unlock_outpost_depot_3_description);
        descriptionMap.Add(ResearchType.operations_medical_efficiency,                       operations_medical_efficiency_description);
        descriptionMap.Add(ResearchType.operations_alien_extractions,                        operations_alien_extractions_description);
        descriptionMap.Add(ResearchType.operations_troop_load,                               operations_troop_load_description);
        descriptionMap.Add(ResearchType.operations_hero_facility_attack,                     operations_hero_facility_attack_description);
        descriptionMap.Add(ResearchType.operations_hero_facility_defense,                    operations_hero_facility_defense_description);
        descriptionMap.Add(ResearchType.operations_gathering_speed,                          operations_gathering_speed_description);
        descriptionMap.Add(ResearchType.operations_outpost_knowledge,                        operations_outpost_knowledge_description);
        descriptionMap.Add(ResearchType.operations_unlock_deployment_slot_2,                 operations_unlock_deployment_slot_2_description);
        descriptionMap.Add(ResearchType.operations_outpost_production,                       operations_outpost_production_description);
        descriptionMap.Add(ResearchType.operations_offensive_coordination,                   operations_offensive_coordination_description);
        descriptionMap.Add(ResearchType.operations_unlock_deployment_slot_3,                 operations_unlock_deployment_slot_3_description);
        // The research type names here lack the doubled drone prefix that the keys carry, so the
        // type drone_command_1 maps to the key drone_drone_command_1_description.
        descriptionMap.Add(ResearchType.drone_command_1,                                     drone_drone_command_1_description);
        descriptionMap.Add(ResearchType.drone_command_2,                                     drone_drone_command_2_description);
        descriptionMap.Add(ResearchType.drone_command_3,                                     drone_drone_command_3_description);
        descriptionMap.Add(ResearchType.drone_command_4,                                     drone_drone_command_4_description);
        descriptionMap.Add(ResearchType.drone_command_5,                                     drone_drone_command_5_description);
        descriptionMap.Add(ResearchType.drone_command_6,                                     drone_drone_command_6_description);
        // Both power cell ranks map to the same key, so each one shows the power cell sentence.
        descriptionMap.Add(ResearchType.drone_power_cell_1,                                  drone_power_cell_description);
        descriptionMap.Add(ResearchType.drone_power_cell_2,                                  drone_power_cell_description);
        descriptionMap.Add(ResearchType.drone_shard_detector,                                drone_shard_detector_description);
        // All three scanner ranks share one key.
        descriptionMap.Add(ResearchType.drone_scanners_1,                                    drone_scanners_description);
        descriptionMap.Add(ResearchType.drone_scanners_2,                                    drone_scanners_description);
        descriptionMap.Add(ResearchType.drone_scanners_3,                                    drone_scanners_description);
        // All three weapon marks share one key.
        descriptionMap.Add(ResearchType.drone_weapons_mk1,                                   drone_weapons_description);
        descriptionMap.Add(ResearchType.drone_weapons_mk2,                                   drone_weapons_description);
        descriptionMap.Add(ResearchType.drone_weapons_mk3,                                   drone_weapons_description);
        // All three support ranks share one key.
        descriptionMap.Add(ResearchType.drone_support_1,                                     drone_support_description);
        descriptionMap.Add(ResearchType.drone_support_2,                                     drone_support_description);
        descriptionMap.Add(ResearchType.drone_support_3,                                     drone_support_description);
        // The advanced and experimental types both resolve to the capabilities sentence.
        descriptionMap.Add(ResearchType.drone_advanced_capabilities,                         drone_capabilities_description);
        descriptionMap.Add(ResearchType.drone_experimental_capabilities,                     drone_capabilities_description);
        // The special block is one to one, covering tiers 1 to 4 of each efficiency line along
        // with the trade, capacity, deployment speed and deployment size entries.
        descriptionMap.Add(ResearchType.special_barracks_efficiency_1,                       special_barracks_efficiency_1_description);
        descriptionMap.Add(ResearchType.special_factory_efficiency_1,                        special_factory_efficiency_1_description);
        descriptionMap.Add(ResearchType.special_defense_efficiency_1,                        special_defense_efficiency_1_description);
        descriptionMap.Add(ResearchType.special_deployment_speed_1,                          special_deployment_speed_1_description);
        descriptionMap.Add(ResearchType.special_deployment_size_1,                           special_deployment_size_1_description);
        descriptionMap.Add(ResearchType.special_barracks_efficiency_2,                       special_barracks_efficiency_2_description);
        descriptionMap.Add(ResearchType.special_factory_efficiency_2,                        special_factory_efficiency_2_description);
        descriptionMap.Add(ResearchType.special_defense_efficiency_2,                        special_defense_efficiency_2_description);
        descriptionMap.Add(ResearchType.special_trade_tax_reduction,                         special_trade_tax_reduction_description);
        descriptionMap.Add(ResearchType.special_trade_capacity_increase,                     special_trade_capacity_increase_description);
        descriptionMap.Add(ResearchType.special_resource_generation,                         special_resource_generation_description);
        descriptionMap.Add(ResearchType.special_barracks_efficiency_3,                       special_barracks_efficiency_3_description);
        descriptionMap.Add(ResearchType.special_factory_efficiency_3,                        special_factory_efficiency_3_description);
        descriptionMap.Add(ResearchType.special_defense_efficiency_3,                        special_defense_efficiency_3_description);
        descriptionMap.Add(ResearchType.special_troop_training_capacity,                     special_troop_training_capacity_description);
        descriptionMap.Add(ResearchType.special_production_capacity,                         special_production_capacity_description);
        descriptionMap.Add(ResearchType.special_reinforcement_capacity,                      special_reinforcement_capacity_description);
        descriptionMap.Add(ResearchType.special_deployment_speed_2,                          special_deployment_speed_2_description);
        descriptionMap.Add(ResearchType.special_deployment_size_2,                           special_deployment_size_2_description);
        descriptionMap.Add(ResearchType.special_barracks_efficiency_4,                       special_barracks_efficiency_4_description);
        descriptionMap.Add(ResearchType.special_factory_efficiency_4,                        special_factory_efficiency_4_description);
        descriptionMap.Add(ResearchType.special_defense_efficiency_4,                        special_defense_efficiency_4_description);
        // Rally capacity is added before rally speed here. Order makes no difference to lookups.
        descriptionMap.Add(ResearchType.efficiency_alliance_help,                            efficiency_alliance_help_description);
        descriptionMap.Add(ResearchType.efficiency_rally_capacity,                           efficiency_rally_capacity_description);
        descriptionMap.Add(ResearchType.efficiency_rally_speed,                              efficiency_rally_speed_description);
        descriptionMap.Add(ResearchType.efficiency_scan_range,                               efficiency_scan_range_description);
        // Each of the nine specialized types maps to its own key.
        descriptionMap.Add(ResearchType.specialized_mech_attack,                             specialized_mech_attack_description);
        descriptionMap.Add(ResearchType.specialized_mech_defense,                            specialized_mech_defense_description);
        descriptionMap.Add(ResearchType.specialized_mech_health,                             specialized_mech_health_description);
        descriptionMap.Add(ResearchType.specialized_prototype_attack,                        specialized_prototype_attack_description);
        descriptionMap.Add(ResearchType.specialized_prototype_defense,                       specialized_prototype_defense_description);
        descriptionMap.Add(ResearchType.specialized_prototype_health,                        specialized_prototype_health_description);
        descriptionMap.Add(ResearchType.specialized_alien_attack,                            specialized_alien_attack_description);
        descriptionMap.Add(ResearchType.specialized_alien_defense,                           specialized_alien_defense_description);
        descriptionMap.Add(ResearchType.specialized_alien_health,                            specialized_alien_health_description);
	}
	
	/// <summary>
	/// Returns the translated description for a research type, or null when the map has no entry
	/// for it. Worked through: Get(ResearchType.drone_weapons_mk2) finds drone_weapons_description
	/// and returns whatever LanguageContext gives for that key, the same result as for mk1 and mk3.
	/// Callers must handle null.
	/// </summary>
	public string Get(ResearchType researchType)
	{
        // Lookup and translation are delegated so the same steps can run against any map of this
        // shape.
        return GetTagFromMap(researchType, descriptionMap);
	}

    /// <summary>
    /// Works on the dictionary passed in rather than the field directly. In this class it is called
    /// only with descriptionMap.
    /// </summary>
    private string GetTagFromMap(ResearchType researchType, Dictionary<ResearchType, string> dictionary)
    {
        // The result of TryGetValue is ignored. On a miss it sets tag to null, so a null tag is
        // the signal that the type is absent, and no stored value is null because every value
        // added is a non-null const.
        string tag = null;
        dictionary.TryGetValue(researchType, out tag);

        // Only a key found in the map reaches the language lookup, so a missing type never calls
        // LanguageContext.
        if (tag != null)
        { 
            // The key is translated on every call, and the result is not stored in the map.
            return LanguageContext.GetScriptLanguageEntry(tag);
        }

        // A missing research type yields null, not the key or an empty string.
        return null;
    }
}
