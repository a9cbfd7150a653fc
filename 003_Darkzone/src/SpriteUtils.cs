/// <summary>
/// Turns game enum values (items, buffs, hero skills, research and challenges) into Unity sprites
/// in two steps. First a private switch picks a sprite name string for the value. Then a public
/// GetSprite or GetLargeSprite overload passes that name to the ResourceManager lookup for its
/// category: item and buff names go to GetItemSpriteResource, while hero skills, research and
/// challenges each have their own lookup. Large item names fall back to the regular item names, and
/// buff names are borrowed from the large item names, so a change to one item mapping can change
/// the icons shown by the other two. The class holds no state, and every method is static, so the
/// methods can be called in any order.
/// </summary>
public class SpriteUtils
{
	/// <summary>
	/// Returns the regular icon for an item type, or whatever GetItemSpriteResource returns for its
	/// name, which may be null. GetItemSpriteName always returns a non-null string: a type without
	/// a case gets the placeholder name. So the null check here reacts only to the resource
	/// lookup's result and never to a missing mapping.
	/// </summary>
	public static UnityEngine.Sprite GetSprite(ItemType type)
	{
		var spriteName = GetItemSpriteName(type);
		var result = ResourceManager.GetItemSpriteResource(spriteName);

		// A missing sprite is logged and not thrown. The null is handed back to the caller, so
		// every caller must cope with a null sprite.
		if (result == null)
		{
			LogUtils.LogWarning("Couldn't find item for type: " + type);
		}
		return result;
	}

	/// <summary>
	/// Buff icons are loaded through the item lookup, not a buff lookup, because GetBuffSpriteName
	/// borrows its names from the large item icons. For a buff type that GetBuffSpriteName does not
	/// list, the name is null, and it reaches GetItemSpriteResource as it is.
	/// </summary>
	public static UnityEngine.Sprite GetSprite(BuffType type)
	{
		var spriteName = GetBuffSpriteName(type);
		var result = ResourceManager.GetItemSpriteResource(spriteName);
		
		// No warning is logged on this path. Whatever the lookup returns, including null, goes
		// straight back to the caller, so a missing buff icon leaves no trace in the log.
		return result;
	}

	/// <summary>
	/// Returns the large item icon. One large image usually covers a whole family of items: every
	/// speedup from Boost_3m to Boost_10d resolves to "item_large_shop_speedup". Types with no
	/// large entry resolve to their regular icon name, so this overload can show the same image as
	/// GetSprite(ItemType).
	/// </summary>
	public static UnityEngine.Sprite GetLargeSprite(ItemType type)
	{
		// The name is never null, because the large-name switch delegates its default case to
		// GetItemSpriteName. An unmapped item therefore ends up requesting the placeholder name,
		// not nothing.
		var spriteName = GetItemLargeSpriteName(type);
		var result = ResourceManager.GetItemSpriteResource(spriteName);

		if (result == null)
		{
			LogUtils.LogWarning("Couldn't find item for type: " + type);
		}
		return result;
	}

	/// <summary>
	/// Hero skill names are looked up in their own resource set through
	/// GetHeroSkillIconSpriteResource. A string added to GetHeroSkillSpriteName must therefore name
	/// an image in that set, not in the item set. An unlisted skill requests the placeholder name
	/// from the hero skill set.
	/// </summary>
	public static UnityEngine.Sprite GetSprite(HeroSkillType type)
	{
		var spriteName = GetHeroSkillSpriteName(type);
		var result = ResourceManager.GetHeroSkillIconSpriteResource(spriteName);

		if (result == null)
		{
			LogUtils.LogWarning("Couldn't find item for type: " + type);
		}
		return result;
	}

	/// <summary>
	/// Research icons come from GetResearchIconSpriteResource. The null check and warning work as
	/// in the item overload: the name is always non-null, so only a failed lookup triggers the log.
	/// </summary>
	public static UnityEngine.Sprite GetSprite(ResearchType type)
	{
		var spriteName = GetResearchSpriteName(type);
		var result = ResourceManager.GetResearchIconSpriteResource(spriteName);

		if (result == null)
		{
			LogUtils.LogWarning("Couldn't find item for type: " + type);
		}
		return result;
	}

	/// <summary>
	/// Challenge icons come from GetChallengeIconSpriteResource. Many challenge types share one
	/// name, so one missing image can produce warnings for several different challenge types.
	/// </summary>
	public static UnityEngine.Sprite GetSprite(ChallengeType type)
	{
		var spriteName = GetChallengeSpriteName(type);
		var result = ResourceManager.GetChallengeIconSpriteResource(spriteName);

		if (result == null)
		{
			LogUtils.LogWarning("Couldn't find item for type: " + type);
		}
		return result;
	}

	/// <summary>
	/// Maps a challenge type to an icon name. Goals that differ only by scope share one icon
	/// through stacked case labels. For example, GainCurrency, AllianceGainResources and
	/// SustainedGainResources all return "resource_food_flat", and the three alien-defeat variants
	/// all return "icon_alienactivity".
	/// </summary>
	private static string GetChallengeSpriteName(ChallengeType type)
	{
		// Returned only when no case matches, because every case returns its own string directly.
		// This is the fallback for any challenge type without a case below.
		string spriteName = "Icon - Placeholder";

		switch (type)
		{
			case ChallengeType.GainCurrency:
			case ChallengeType.AllianceGainResources:
			case ChallengeType.SustainedGainResources:
				return "resource_food_flat";
			// AllianceGainPower and GainPower return the same "icon_power" through separate case
			// blocks. Merging them into one label list would give the same result.
			case ChallengeType.AllianceGainPower:
				return "icon_power";
			case ChallengeType.GainPower:
				return "icon_power";
			case ChallengeType.GainHeroXP:
			case ChallengeType.AllianceGainHeroXP:
			case ChallengeType.SustainedGainHeroXP:
				return "icon_hero_xp";
			case ChallengeType.RaidCurrency:
			case ChallengeType.SustainedRaidCurrency:
				return "icon_raid";
			// DamageCitiesOrOutposts has its own city icon, while the outpost-only challenges
			// further down share "icon_outpost_strategic".
			case ChallengeType.DamageCitiesOrOutposts:
				return "icon_citybase";
			case ChallengeType.GainUnitPower:
				return "icon_troops";
			case ChallengeType.DefeatAliens:
			case ChallengeType.AllianceDefeatAliens:
			case ChallengeType.AllianceSustainedDefeatAliens:
				return "icon_alienactivity";
			// The solo and alliance casino spin events share "currency_casino_flat". It is the
			// only challenge icon here with the "currency_" prefix.
			case ChallengeType.AllianceCasinoSpinsEvent:
			case ChallengeType.CasinoSpinsEvent:
				return "currency_casino_flat";
			case ChallengeType.DestroyOutpostEvent:
			case ChallengeType.AllianceDefeatOutposts:
				return "icon_outpost_strategic";
			case ChallengeType.DefeatEnemyTroops:
			case ChallengeType.SustainedDefeatTroops:
				return "icon_defeat_troops";
			case ChallengeType.AllianceDefeatEnemyTroops:
				return "icon_defeat_troops";
			case ChallengeType.GainResearchPower:
				return "icon_research";
			case ChallengeType.MissionEvent:
				return "icon_mission";
			case ChallengeType.AllianceGainNeutroniumEvent:
				return "resource_neutronium_flat";
			case ChallengeType.SustainedGainUnitPower:
				return "icon_reinforce";
			case ChallengeType.DefeatInvaders:
			case ChallengeType.AllianceDefeatInvaders:
			case ChallengeType.SustainedDefeatInvaders:
				return "icon_invader";
			// ExecuteHeroes reuses the troop-defeat icon. Four challenge types, DefeatEnemyTroops,
			// SustainedDefeatTroops, AllianceDefeatEnemyTroops and ExecuteHeroes, therefore
			// resolve to "icon_defeat_troops", and changing that string in one place without the
			// others would split them apart.
			case ChallengeType.ExecuteHeroes:
				return "icon_defeat_troops";
			// Unmatched types break out of the switch and reach the placeholder return below.
			default:
				break;
		}

		return spriteName;
	}

	/// <summary>
	/// Maps each research type to an icon name of the form "icon_research_", then the branch word
	/// (offensive, defensive, operations, drone, special, efficiency or specialized), an underscore
	/// and a compact name. Numbered levels become lower-case Roman numerals joined with no
	/// separator: defensive_defense_salvaging_3 returns
	/// "icon_research_defensive_defensesalvagingiii". The strings cannot be produced by
	/// reformatting the enum names, so each value needs its own explicit case.
	/// </summary>
	private static string GetResearchSpriteName(ResearchType type)
	{
		// Only used for research types without a case. The lookup is still made with this name, in
		// the research icon set.
		string spriteName = "Icon - Placeholder";

		switch (type)
		{
			// Most offensive names drop the enum's underscores after the branch. For example,
			// offensive_troop_training returns "icon_research_offensive_trooptraining".
			case ResearchType.offensive_scouting:
				return "icon_research_offensive_scouting";
			case ResearchType.offensive_troop_training:
				return "icon_research_offensive_trooptraining";
			case ResearchType.offensive_automated_factories:
				return "icon_research_offensive_automatedfactories";
			case ResearchType.offensive_light_infantry_attack:
				return "icon_research_offensive_lightinfantryattack";
			case ResearchType.offensive_heavy_infantry_attack:
				return "icon_research_offensive_heavyinfantryattack";
			case ResearchType.offensive_ground_vehicle_attack:
				return "icon_research_offensive_groundvehicleattack";
			case ResearchType.offensive_air_vehicle_attack:
				return "icon_research_offensive_airvehicleattack";
			case ResearchType.offensive_light_infantry_defense:
				return "icon_research_offensive_lightinfantrydefense";
			case ResearchType.offensive_heavy_infantry_defense:
				return "icon_research_offensive_heavyinfantrydefense";
			case ResearchType.offensive_ground_vehicle_defense:
				return "icon_research_offensive_groundvehicledefense";
			case ResearchType.offensive_air_vehicle_defense:
				return "icon_research_offensive_airvehicledefense";
			// Tier unlocks are named after the unit, not the tier number.
			// offensive_unlock_light_infantry_tier_2 returns "infiltratorsquad", tier 3 returns
			// "assaultsquad" and tier 4 returns "jettrooper", so a new tier needs its unit's image
			// name, not a number.
			case ResearchType.offensive_unlock_light_infantry_tier_2:
				return "icon_research_offensive_infiltratorsquad";
			case ResearchType.offensive_unlock_heavy_infantry_tier_2:
				return "icon_research_offensive_pyrosquad";
			case ResearchType.offensive_unlock_ground_vehicle_tier_2:
				return "icon_research_offensive_armorfightingvehicle";
			case ResearchType.offensive_unlock_air_vehicle_tier_2:
				return "icon_research_offensive_attackhelicopter";
			case ResearchType.offensive_first_aid:
				return "icon_research_offensive_firstaid";
			case ResearchType.offensive_heavy_armor:
				return "icon_research_offensive_heavyarmor";
			case ResearchType.offensive_field_repairs:
				return "icon_research_offensive_fieldrepairs";
			case ResearchType.offensive_redundant_systems:
				return "icon_research_offensive_redundantsystems";
			case ResearchType.offensive_unlock_light_infantry_tier_3:
				return "icon_research_offensive_assaultsquad";
			case ResearchType.offensive_unlock_heavy_infantry_tier_3:
				return "icon_research_offensive_commandosquad";
			case ResearchType.offensive_unlock_ground_vehicle_tier_3:
				return "icon_research_offensive_heavytank";
			case ResearchType.offensive_unlock_air_vehicle_tier_3:
				return "icon_research_offensive_jetfighter";
			case ResearchType.offensive_deployment_tactics:
				return "icon_research_offensive_deploymenttactics";
			case ResearchType.offensive_reactive_armor:
				return "icon_research_offensive_reactivearmor";
			case ResearchType.offensive_unlock_light_infantry_tier_4:
				return "icon_research_offensive_jettrooper";
			case ResearchType.offensive_unlock_heavy_infantry_tier_4:
				return "icon_research_offensive_shocktrooper";
			case ResearchType.offensive_unlock_ground_vehicle_tier_4:
				return "icon_research_offensive_titantank";
			case ResearchType.offensive_unlock_air_vehicle_tier_4:
				return "icon_research_offensive_advancedinterceptor";
			case ResearchType.offensive_hero_troop_attack:
				return "icon_research_offensive_herotroopattack";
			case ResearchType.offensive_hero_troop_defense:
				return "icon_research_offensive_herotroopdefense";
			// The suffix here does not follow the enum wording: defensive_turret_attack returns
			// "turrettechnology", and defensive_fortified_defenses (two lines down) returns
			// "stationedunits".
			case ResearchType.defensive_turret_attack:
				return "icon_research_defensive_turrettechnology";
			case ResearchType.defensive_fortified_defenses:
				return "icon_research_defensive_stationedunits";
			case ResearchType.defensive_unlock_buckshot:
				return "icon_research_defensive_buckshot";
			case ResearchType.defensive_unlock_heavyammunition:
				return "icon_research_defensive_heavyammunition";
			case ResearchType.defensive_unlock_armorpiercingammunition:
				return "icon_research_defensive_armorpiercingammunition";
			case ResearchType.defensive_unlock_highexplosiveammunition:
				return "icon_research_defensive_highexplosiveammunition";
			// Salvaging levels 1 to 4 map to the suffixes i, ii, iii and iv. The outpost depot and
			// deployment slot unlocks under operations use the same scheme for levels 1 to 3.
			case ResearchType.defensive_defense_salvaging_1:
				return "icon_research_defensive_defensesalvagingi";
			case ResearchType.defensive_defense_salvaging_2:
				return "icon_research_defensive_defensesalvagingii";
			case ResearchType.defensive_defense_salvaging_3:
				return "icon_research_defensive_defensesalvagingiii";
			case ResearchType.defensive_defense_salvaging_4:
				return "icon_research_defensive_defensesalvagingiv";
			case ResearchType.defensive_unlock_biogrenades:
				return "icon_research_defensive_biogrenades";
			case ResearchType.defensive_unlock_fraggrenades:
				return "icon_research_defensive_fraggrenades";
			case ResearchType.defensive_unlock_caltrops:
				return "icon_research_defensive_caltrops";
			case ResearchType.defensive_unlock_flaklaunchers:
				return "icon_research_defensive_flaklaunchers";
			// defensive_defense_strategist returns "defensiveresearch", another name whose image
			// wording differs from the enum value.
			case ResearchType.defensive_defense_strategist:
				return "icon_research_defensive_defensiveresearch";
			case ResearchType.defensive_reinforced_fortifications:
				return "icon_research_defensive_reinforcedfortifications";
			case ResearchType.defensive_unlock_razorwire:
				return "icon_research_defensive_razorwire";
			case ResearchType.defensive_unlock_airburstrounds:
				return "icon_research_defensive_airburstrounds";
			case ResearchType.defensive_unlock_antivehiclemines:
				return "icon_research_defensive_antivehiclemines";
			case ResearchType.defensive_unlock_combatdrone:
				return "icon_research_defensive_combatdrone";
			case ResearchType.defensive_unlock_phosporus_ammunition:
				return "icon_research_defensive_phosporousammunition";
			case ResearchType.defensive_unlock_laser_ammunition:
				return "icon_research_defensive_laserammunition";
			case ResearchType.defensive_unlock_high_velocity_ammunition:
				return "icon_research_defensive_highvelocityammunition";
			case ResearchType.defensive_unlock_electromagnetic_pulse_ammunition:
				return "icon_research_defensive_electromagneticpulseammunition";
			case ResearchType.operations_research_knowledge:
				return "icon_research_operations_researchknowledge";
			case ResearchType.operations_construction:
				return "icon_research_operations_construction";
			case ResearchType.operations_construction_knowledge:
				return "icon_research_operations_constructionknowledge";
			case ResearchType.operations_research:
				return "icon_research_operations_research";
			case ResearchType.operations_defensive_coordination:
				return "icon_research_operations_defensivecoordination";
			case ResearchType.operations_defensive_production:
				return "icon_research_operations_defensiveproduction";
			case ResearchType.operations_unlock_outpost_depot_1:
				return "icon_research_operations_outpostdepoti";
			case ResearchType.operations_unlock_outpost_depot_2:
				return "icon_research_operations_outpostdepotii";
			case ResearchType.operations_unlock_outpost_depot_3:
				return "icon_research_operations_outpostdepotiii";
			case ResearchType.operations_tech_production:
				return "icon_research_operations_techproduction";
			case ResearchType.operations_food_production:
				return "icon_research_operations_foodproduction";
			case ResearchType.operations_unlock_deployment_slot_1:
				return "icon_research_operations_deploymentsloti";
			case ResearchType.operations_unlock_deployment_slot_2:
				return "icon_research_operations_deploymentslotii";
			case ResearchType.operations_unlock_deployment_slot_3:
				return "icon_research_operations_deploymentslotiii";
			case ResearchType.operations_alloy_production:
				return "icon_research_operations_alloyproduction";
			case ResearchType.operations_oil_production:
				return "icon_research_operations_oilproduction";
			case ResearchType.operations_resource_knowledge:
				return "icon_research_operations_resourceknowledge";
			case ResearchType.operations_infantry_knowledge:
				return "icon_research_operations_infantryknowledge";
			case ResearchType.operations_factory_knowledge:
				return "icon_research_operations_factoryknowledge";
			case ResearchType.operations_medical_efficiency:
				return "icon_research_operations_medicalefficiency";
			case ResearchType.operations_alien_extractions:
				return "icon_research_operations_alienextractions";
			case ResearchType.operations_troop_load:
				return "icon_research_operations_troopload";
			case ResearchType.operations_hero_facility_attack:
				return "icon_research_operations_herofacilityattack";
			case ResearchType.operations_hero_facility_defense:
				return "icon_research_operations_herofacilitydefense";
			case ResearchType.operations_gathering_speed:
				return "icon_research_operations_gatheringspeed";
			case ResearchType.operations_outpost_knowledge:
				return "icon_research_operations_outpostknowledge";
			case ResearchType.operations_outpost_production:
				return "icon_research_operations_outpostproduction";
			case ResearchType.operations_offensive_coordination:
				return "icon_research_operations_offensivecoordination";
			case ResearchType.drone_command_1:
				return "icon_research_drone_dronecommandii";
			case ResearchType.drone_command_2:
				return "icon_research_drone_dronecommandiii";
			case ResearchType.drone_command_3:
				return "icon_research_drone_dronecommandiv";
			case ResearchType.drone_command_4:
				return "icon_research_drone_dronecommandv";
			case ResearchType.drone_command_5:
				return "icon_research_drone_dronecommandvi";
			case ResearchType.drone_command_6:
				return "icon_research_drone_dronecommandvii";
			case ResearchType.drone_power_cell_1:
				return "icon_research_drone_dronepowercelli";
			case ResearchType.drone_power_cell_2:
				return "icon_research_drone_dronepowercellii";
			case ResearchType.drone_shard_detector:
				return "icon_research_drone_dronesharddetector";
			case ResearchType.drone_scanners_1:
				return "icon_research_drone_dronescanneri";
			case ResearchType.drone_scanners_2:
				return "icon_research_drone_dronescannerii";
			case ResearchType.drone_scanners_3:
				return "icon_research_drone_dronescanneriii";
			case ResearchType.drone_weapons_mk1:
				return "icon_research_drone_droneweaponsmki";
			case ResearchType.drone_weapons_mk2:
				return "icon_research_drone_droneweaponsmkii";
			case ResearchType.drone_weapons_mk3:
				return "icon_research_drone_droneweaponsmkiii";
			case ResearchType.drone_support_1:
				return "icon_research_drone_dronesupporti";
			case ResearchType.drone_support_2:
				return "icon_research_drone_dronesupportii";
			case ResearchType.drone_support_3:
				return "icon_research_drone_dronesupportiii";
			// The advanced and experimental drone capabilities share one base name,
			// "droneadvancedcapabilities", told apart only by the suffixes i and ii.
			case ResearchType.drone_advanced_capabilities:
				return "icon_research_drone_droneadvancedcapabilitiesi";
			case ResearchType.drone_experimental_capabilities:
				return "icon_research_drone_droneadvancedcapabilitiesii";
			// Efficiency lines run from level 1 to 4 with suffixes i to iv. The image base is
			// "barrackefficiency" while the enum value says barracks, so the string has to be
			// copied exactly, not built from the enum name.
			case ResearchType.special_barracks_efficiency_1:
				return "icon_research_special_barrackefficiencyi";
			case ResearchType.special_barracks_efficiency_2:
				return "icon_research_special_barrackefficiencyii";
			case ResearchType.special_barracks_efficiency_3:
				return "icon_research_special_barrackefficiencyiii";
			case ResearchType.special_barracks_efficiency_4:
				return "icon_research_special_barrackefficiencyiv";
			case ResearchType.special_factory_efficiency_1:
				return "icon_research_special_factoryefficiencyi";
			case ResearchType.special_factory_efficiency_2:
				return "icon_research_special_factoryefficiencyii";
			case ResearchType.special_factory_efficiency_3:
				return "icon_research_special_factoryefficiencyiii";
			case ResearchType.special_factory_efficiency_4:
				return "icon_research_special_factoryefficiencyiv";
			case ResearchType.special_defense_efficiency_1:
				return "icon_research_special_defenseefficiencyi";
			case ResearchType.special_defense_efficiency_2:
				return "icon_research_special_defenseefficiencyii";
			case ResearchType.special_defense_efficiency_3:
				return "icon_research_special_defenseefficiencyiii";
			case ResearchType.special_defense_efficiency_4:
				return "icon_research_special_defenseefficiencyiv";
			case ResearchType.special_deployment_speed_1:
				return "icon_research_special_deploymentspeedi";
			case ResearchType.special_deployment_speed_2:
				return "icon_research_special_deploymentspeedii";
			case ResearchType.special_deployment_size_1:
				return "icon_research_special_deploymentsizei";
			case ResearchType.special_deployment_size_2:
				return "icon_research_special_deploymentsizeii";
			case ResearchType.special_trade_tax_reduction:
				return "icon_research_special_tradetaxreduction";
			case ResearchType.special_trade_capacity_increase:
				return "icon_research_special_tradecapacityincrease";
			case ResearchType.special_resource_generation:
				return "icon_research_special_resourcegeneration";
			case ResearchType.special_troop_training_capacity:
				return "icon_research_special_trooptrainingcapacity";
			case ResearchType.special_production_capacity:
				return "icon_research_special_productioncapacity";
			case ResearchType.special_reinforcement_capacity:
				return "icon_research_special_reinforcementcapacity";
			case ResearchType.efficiency_alliance_help:
				return "icon_research_efficiency_alliancehelp";
			case ResearchType.efficiency_rally_capacity:
				return "icon_research_efficiency_rallycapacity";
			case ResearchType.efficiency_rally_speed:
				return "icon_research_efficiency_rallyspeed";
			case ResearchType.efficiency_scan_range:
				return "icon_research_efficiency_scanrange";
			// Each specialized group (mech, prototype, alien) has attack, defense and health
			// entries. The names are the branch word followed by the group and stat joined
			// together, e.g. "specializedalienhealth" is written as
			// "icon_research_specialized_alienhealth".
			case ResearchType.specialized_mech_attack:
				return "icon_research_specialized_mechattack";
			case ResearchType.specialized_mech_defense:
				return "icon_research_specialized_mechdefense";
			case ResearchType.specialized_mech_health:
				return "icon_research_specialized_mechhealth";
			case ResearchType.specialized_prototype_attack:
				return "icon_research_specialized_prototypeattack";
			case ResearchType.specialized_prototype_defense:
				return "icon_research_specialized_prototypedefense";
			case ResearchType.specialized_prototype_health:
				return "icon_research_specialized_prototypehealth";
			case ResearchType.specialized_alien_attack:
				return "icon_research_specialized_alienattack";
			case ResearchType.specialized_alien_defense:
				return "icon_research_specialized_aliendefense";
			case ResearchType.specialized_alien_health:
				return "icon_research_specialized_alienhealth";
			// Any research type without a case falls through to the placeholder name returned
			// below.
			default:
				break;
		}

		return spriteName;
	}

	/// <summary>
	/// Hero skill names follow two schemes. The first block uses "icon_hero_" with a lower-case
	/// Roman suffix joined directly: food_production_3 returns "icon_hero_foodproductioniii". From
	/// effortless_victory on, names use "icon_invader_" with an underscore and upper-case Roman
	/// numerals: energy_total_3 returns "icon_invader_heroenergytotal_III". Each name is passed
	/// unchanged to GetHeroSkillIconSpriteResource, so a new skill must use its image's exact
	/// spelling and case.
	/// </summary>
	private static string GetHeroSkillSpriteName(HeroSkillType type)
	{
		// Returned only for skills without a case. Every listed skill returns early from its own
		// case.
		string spriteName = "Icon - Placeholder";

		switch (type)
		{
			// This first block is listed alphabetically by enum name, but order has no effect on
			// the result. C# rejects two case labels with the same value, so each skill maps to
			// exactly one string.
			case HeroSkillType.air_vehicle_attack_1:
				return "icon_hero_airvehicleattacki";
			case HeroSkillType.air_vehicle_attack_2:
				return "icon_hero_airvehicleattackii";
			case HeroSkillType.alloy_production_1:
				return "icon_hero_alloyproductioni";
			case HeroSkillType.alloy_production_2:
				return "icon_hero_alloyproductionii";
			case HeroSkillType.alloy_production_3:
				return "icon_hero_alloyproductioniii";
			case HeroSkillType.combat_veteran:
				return "icon_hero_combatveteran";
			case HeroSkillType.construction_1:
				return "icon_hero_constructioni";
			case HeroSkillType.construction_2:
				return "icon_hero_constructionii";
			case HeroSkillType.defense_effectiveness_1:
				return "icon_hero_defenseeffectivenessi";
			case HeroSkillType.defense_effectiveness_2:
				return "icon_hero_defenseeffectivenessii";
			case HeroSkillType.defense_production_1:
				return "icon_hero_defenseproductioni";
			case HeroSkillType.defense_production_2:
				return "icon_hero_defenseproductionii";
			// Skills without a level number, such as determination and combat_veteran, get no
			// Roman suffix.
			case HeroSkillType.determination:
				return "icon_hero_determination";
			case HeroSkillType.factory_production_1:
				return "icon_hero_factoryproductioni";
			case HeroSkillType.factory_production_2:
				return "icon_hero_factoryproductionii";
			case HeroSkillType.food_production_1:
				return "icon_hero_foodproductioni";
			case HeroSkillType.food_production_2:
				return "icon_hero_foodproductionii";
			case HeroSkillType.food_production_3:
				return "icon_hero_foodproductioniii";
			case HeroSkillType.gatherer_1:
				return "icon_hero_gathereri";
			case HeroSkillType.gatherer_2:
				return "icon_hero_gathererii";
			case HeroSkillType.gathering_loot:
				return "icon_hero_gatheringloot";
			case HeroSkillType.ground_vehicle_attack_1:
				return "icon_hero_groundvehicleattacki";
			case HeroSkillType.ground_vehicle_attack_2:
				return "icon_hero_groundvehicleattackii";
			case HeroSkillType.heavy_infantry_attack_1:
				return "icon_hero_heavyinfantryattacki";
			case HeroSkillType.heavy_infantry_attack_2:
				return "icon_hero_heavyinfantryattackii";
			case HeroSkillType.infantry_defense_1:
				return "icon_hero_infantrydefensei";
			case HeroSkillType.infantry_defense_2:
				return "icon_hero_infantrydefenseii";
			case HeroSkillType.light_infantry_attack_1:
				return "icon_hero_lightinfantryattacki";
			case HeroSkillType.light_infantry_attack_2:
				return "icon_hero_lightinfantryattackii";
			case HeroSkillType.neutronium_production_1:
				return "icon_hero_neutroniumproductioni";
			case HeroSkillType.neutronium_production_2:
				return "icon_hero_neutroniumproductionii";
			case HeroSkillType.neutronium_production_3:
				return "icon_hero_neutroniumproductioniii";
			case HeroSkillType.oil_production_1:
				return "icon_hero_oilproductioni";
			case HeroSkillType.oil_production_2:
				return "icon_hero_oilproductionii";
			case HeroSkillType.oil_production_3:
				return "icon_hero_oilproductioniii";
			case HeroSkillType.research_1:
				return "icon_hero_researchi";
			case HeroSkillType.research_2:
				return "icon_hero_researchii";
			case HeroSkillType.tech_production_1:
				return "icon_hero_techproductioni";
			case HeroSkillType.tech_production_2:
				return "icon_hero_techproductionii";
			case HeroSkillType.tech_production_3:
				return "icon_hero_techproductioniii";
			case HeroSkillType.troop_production_1:
				return "icon_hero_troopproductioni";
			case HeroSkillType.troop_production_2:
				return "icon_hero_troopproductionii";
			case HeroSkillType.vehicle_defense_1:
				return "icon_hero_vehicledefensei";
			case HeroSkillType.vehicle_defense_2:
				return "icon_hero_vehicledefenseii";
			// The remaining skills use the invader scheme. Their strings add text the enum value
			// lacks: attack_1 maps to "heroattack_I" and speed_2 to "herospeed_II", both with a
			// "hero" prefix.
			case HeroSkillType.effortless_victory:
				return "icon_invader_efforetlessvictory";
			case HeroSkillType.attack_1:
				return "icon_invader_heroattack_I";
			case HeroSkillType.attack_2:
				return "icon_invader_heroattack_II";
			case HeroSkillType.energy_restoration_1:
				return "icon_invader_heroenergyrestoration_I";
			case HeroSkillType.energy_restoration_2:
				return "icon_invader_heroenergyrestoration_II";
			case HeroSkillType.energy_total_1:
				return "icon_invader_heroenergytotal_I";
			case HeroSkillType.energy_total_2:
				return "icon_invader_heroenergytotal_II";
			case HeroSkillType.energy_total_3:
				return "icon_invader_heroenergytotal_III";
			case HeroSkillType.energy_usage_1:
				return "icon_invader_heroenergyusage_I";
			case HeroSkillType.energy_usage_2:
				return "icon_invader_heroenergyusage_II";
			case HeroSkillType.energy_usage_3:
				return "icon_invader_heroenergyusage_III";
			case HeroSkillType.speed_1:
				return "icon_invader_herospeed_I";
			case HeroSkillType.speed_2:
				return "icon_invader_herospeed_II";
			case HeroSkillType.spoils_of_war_1:
				return "icon_invader_spoilsofwar_I";
			case HeroSkillType.spoils_of_war_2:
				return "icon_invader_spoilsofwar_II";
			case HeroSkillType.sustained_attack_1:
				return "icon_invader_sustainedattack_I";
			case HeroSkillType.sustained_attack_2:
				return "icon_invader_sustainedattack_II";
			// Unlisted skills leave the switch here and get the placeholder name.
			default:
				break;
		}

		return spriteName;
	}

	/// <summary>
	/// Maps each item type to its regular, small icon name. Most names are "item_shop_" plus a
	/// compact description and the amount or duration from the enum: Currency4_2m returns
	/// "item_shop_food2m" and Boost_Currency4_7d returns "item_shop_boostfood7d". In the strings,
	/// the numbered currency families 2 to 7 appear as casinochips, tech, food, oil, alloy and
	/// neutronium. GetBuffSpriteName picks its resource boosts with the same numbering.
	/// </summary>
	private static string GetItemSpriteName(ItemType type)
	{
		// Besides unmapped types in this switch, this placeholder is also what
		// GetItemLargeSpriteName ends up returning for items without a case in either switch.
		string spriteName = "Icon - Placeholder";

		switch (type)
		{
			// Speedup names keep the enum's unit letters m, h and d. Boost_15h returns
			// "item_shop_speedup15h", and Boost_10d returns "item_shop_speedup10d".
			case ItemType.Boost_3m:
				return "item_shop_speedup3m";
			case ItemType.Boost_15m:
				return "item_shop_speedup15m";
			case ItemType.Boost_1h:
				return "item_shop_speedup1h";
			case ItemType.Boost_3h:
				return "item_shop_speedup3h";
			case ItemType.Boost_8h:
				return "item_shop_speedup8h";
			case ItemType.Boost_15h:
				return "item_shop_speedup15h";
			case ItemType.Boost_1d:
				return "item_shop_speedup1d";
			case ItemType.Boost_3d:
				return "item_shop_speedup3d";
			case ItemType.Boost_10d:
				return "item_shop_speedup10d";
			// Each currency family has five amounts, and the name repeats the enum suffix exactly.
			// Currency2 runs from 7k to 600k, Currency3 to Currency6 run from 30k to 6m, and
			// Currency7 runs from 3k to 600k.
			case ItemType.Currency2_7k:
				return "item_shop_casinochips7k";
			case ItemType.Currency2_30k:
				return "item_shop_casinochips30k";
			case ItemType.Currency2_90k:
				return "item_shop_casinochips90k";
			case ItemType.Currency2_250k:
				return "item_shop_casinochips250k";
			case ItemType.Currency2_600k:
				return "item_shop_casinochips600k";
			case ItemType.Currency3_30k:
				return "item_shop_tech30k";
			case ItemType.Currency3_150k:
				return "item_shop_tech150k";
			case ItemType.Currency3_500k:
				return "item_shop_tech500k";
			case ItemType.Currency3_2m:
				return "item_shop_tech2m";
			case ItemType.Currency3_6m:
				return "item_shop_tech6m";
			case ItemType.Currency4_30k:
				return "item_shop_food30k";
			case ItemType.Currency4_150k:
				return "item_shop_food150k";
			case ItemType.Currency4_500k:
				return "item_shop_food500k";
			case ItemType.Currency4_2m:
				return "item_shop_food2m";
			case ItemType.Currency4_6m:
				return "item_shop_food6m";
			case ItemType.Currency5_30k:
				return "item_shop_oil30k";
			case ItemType.Currency5_150k:
				return "item_shop_oil150k";
			case ItemType.Currency5_500k:
				return "item_shop_oil500k";
			case ItemType.Currency5_2m:
				return "item_shop_oil2m";
			case ItemType.Currency5_6m:
				return "item_shop_oil6m";
			case ItemType.Currency6_30k:
				return "item_shop_alloy30k";
			case ItemType.Currency6_150k:
				return "item_shop_alloy150k";
			case ItemType.Currency6_500k:
				return "item_shop_alloy500k";
			case ItemType.Currency6_2m:
				return "item_shop_alloy2m";
			case ItemType.Currency6_6m:
				return "item_shop_alloy6m";
			case ItemType.Currency7_3k:
				return "item_shop_neutronium3k";
			case ItemType.Currency7_15k:
				return "item_shop_neutronium15k";
			case ItemType.Currency7_50k:
				return "item_shop_neutronium50k";
			case ItemType.Currency7_200k:
				return "item_shop_neutronium200k";
			case ItemType.Currency7_600k:
				return "item_shop_neutronium600k";
			case ItemType.Boost_Currency3_1d:
				return "item_shop_boosttech1d";
			case ItemType.Boost_Currency3_7d:
				return "item_shop_boosttech7d";
			case ItemType.Boost_Currency4_1d:
				return "item_shop_boostfood1d";
			case ItemType.Boost_Currency4_7d:
				return "item_shop_boostfood7d";
			case ItemType.Boost_Currency5_1d:
				return "item_shop_boostoil1d";
			case ItemType.Boost_Currency5_7d:
				return "item_shop_boostoil7d";
			case ItemType.Boost_Currency6_1d:
				return "item_shop_boostalloy1d";
			case ItemType.Boost_Currency6_7d:
				return "item_shop_boostalloy7d";
			case ItemType.Boost_Currency7_1d:
				return "item_shop_boostneutronium1d";
			case ItemType.Boost_Currency7_7d:
				return "item_shop_boostneutronium7d";
			case ItemType.HeroXP_5k:
				return "item_shop_heroxp5k";
			case ItemType.HeroXP_20k:
				return "item_shop_heroxp20k";
			case ItemType.HeroXP_100k:
				return "item_shop_heroxp100k";
			case ItemType.HeroXP_500k:
				return "item_shop_heroxp500k";
			// The timed hero XP boosts carry "25bonusheroxp", text that is not in the enum value.
			// So Boost_HeroXP_6h returns "item_shop_25bonusheroxp6h", not a name derived from the
			// enum.
			case ItemType.Boost_HeroXP_6h:
				return "item_shop_25bonusheroxp6h";
			case ItemType.Boost_HeroXP_12h:
				return "item_shop_25bonusheroxp12h";
			case ItemType.Boost_HeroXP_1d:
				return "item_shop_25bonusheroxp1d";
			case ItemType.Shield_8h:
				return "item_shop_peaceshield8h";
			case ItemType.Shield_1d:
				return "item_shop_peaceshield1d";
			case ItemType.Shield_3d:
				return "item_shop_peaceshield3d";
			case ItemType.AntiScout_1d:
				return "item_shop_antiscout1d";
			case ItemType.AntiScout_7d:
				return "item_shop_antiscout7d";
			case ItemType.FakeArmy_8h:
				return "item_shop_fakearmy8h";
			case ItemType.VIPTime_30m:
				return "item_shop_viptime30m";
			case ItemType.VIPTime_1h:
				return "item_shop_viptime1h";
			case ItemType.VIPTime_2h:
				return "item_shop_viptime2h";
			case ItemType.VIPTime_6h:
				return "item_shop_viptime6h";
			case ItemType.VIPTime_1d:
				return "item_shop_viptime1d";
			case ItemType.VIPTime_7d:
				return "item_shop_viptime7d";
			case ItemType.VIPTime_30d:
				return "item_shop_viptime30d";
			case ItemType.VIPPoints_150:
				return "item_shop_vippoints150";
			case ItemType.VIPPoints_300:
				return "item_shop_vippoints300";
			// Amounts of 1000 and 5000 are written as "1k" and "5k" in the image names, unlike the
			// enum values.
			case ItemType.VIPPoints_1000:
				return "item_shop_vippoints1k";
			case ItemType.VIPPoints_5000:
				return "item_shop_vippoints5k";
			// The two mission refresh items map to a daily quest image and a daily alliance quest
			// image, by category number.
			case ItemType.NewMissions_Category1:
				return "item_shop_dailyquestrefresh";
			case ItemType.NewMissions_Category2:
				return "item_shop_dailyalliancequestrefresh";
			case ItemType.CityTeleport:
				return "item_shop_teleportadvanced";
			case ItemType.CityTeleport_Random:
				return "item_shop_teleportrandom";
			case ItemType.CityRelocate:
				return "item_shop_relocate";
			// CityRelocate and CityRelocate_Newbie share "item_shop_relocate", so both items
			// always show the same small icon.
			case ItemType.CityRelocate_Newbie:
				return "item_shop_relocate";
			case ItemType.Boost_March_25PercentSpeed:
				return "item_shop_25marchtime";
			case ItemType.Boost_March_50PercentSpeed:
				return "item_shop_50marchtime";
			case ItemType.Boost_March_25PercentCapacity:
				return "item_shop_25marchcapacity";
			case ItemType.Boost_March_50PercentCapacity:
				return "item_shop_50marchcapacity";
			// The combat boosts add "25" before the boost word, as in
			// "item_shop_25attackboost12h". The defense names spell it "defence", which must be
			// kept to match the string used here.
			case ItemType.Boost_Combat_Attack_12h:
				return "item_shop_25attackboost12h";
			case ItemType.Boost_Combat_Attack_1d:
				return "item_shop_25attackboost1d";
			case ItemType.Boost_Combat_Defense_12h:
				return "item_shop_25defenceboost12h";
			case ItemType.Boost_Combat_Defense_1d:
				return "item_shop_25defenceboost1d";
			case ItemType.Boost_MarchGather_24h:
				return "item_shop_gather1d";
			case ItemType.Boost_MarchGather_7d:
				return "item_shop_gather7d";
			case ItemType.PlayerRename:
				return "item_shop_playerrename";
			case ItemType.AllianceRename:
				return "item_shop_renamealliance";
			case ItemType.HeroRename:
				return "item_shop_herorename";
			case ItemType.HeroSkillReset:
				return "item_shop_heroskillreset";
			case ItemType.HeroMonsterSkillReset:
				return "item_shop_invaderskillreset";
			case ItemType.HeroIcon:
				return "item_shop_heroavatar";
			case ItemType.CarrierChange:
				return "item_shop_carrierchange";
			case ItemType.MobileOutpostVehicle:
				return "item_shop_outpostkit";
			case ItemType.MarchRecall:
				return "item_shop_marchrecall";
			case ItemType.HighSpin:
				return "item_shop_highrollerkey";
			case ItemType.Core_NeutroniumCrystal:
				return "item_shop_neutroniumcrystal";
			case ItemType.Core_AlienPowerCore:
				return "item_shop_alienpowercore";
			case ItemType.Core_AlienComponent:
				return "item_shop_alientechnologycomponents";
			case ItemType.Core_AlienArmor:
				return "item_shop_alienarmor";
			case ItemType.Core_DataDisk:
				return "item_shop_datadisk";
			case ItemType.Core_Classified_Document:
				return "item_shop_classifieddocument";
			case ItemType.Armory_Blueprints:
				return "item_shop_armoryblueprint";
			case ItemType.Bundle_BasicSpeedupChest:
				return "item_shop_chestspeedupbasic";
			case ItemType.Bundle_SpeedupChest:
				return "item_shop_chestspeedup";
			case ItemType.Bundle_ExpertSpeedupChest:
				return "item_shop_chestspeedupexpert";
			case ItemType.Bundle_BasicResourceChest:
				return "item_shop_chestresourcebasic";
			case ItemType.Bundle_ResourceChest:
				return "item_shop_chestresource";
			case ItemType.Bundle_ExpertResourceChest:
				return "item_shop_chestresourceexpert";
			case ItemType.Bundle_BasicExperienceChest:
				return "item_shop_chestexperiencebasic";
			case ItemType.Bundle_ExpertExperienceChest:
				return "item_shop_chestexperienceexpert";
			case ItemType.Bundle_BasicDefenseChest:
				return "item_shop_chestdefensebasic";
			case ItemType.Bundle_DefenseChest:
				return "item_shop_chestdefense";
			case ItemType.Bundle_ExpertDefenseChest:
				return "item_shop_chestdefenseexpert";
			case ItemType.Bundle_BasicAttackChest:
				return "item_shop_chestattackbasic";
			case ItemType.Bundle_AttackChest:
				return "item_shop_chestattack";
			case ItemType.Bundle_ExpertAttackChest:
				return "item_shop_chestattackexpert";
			case ItemType.Bundle_EscapeChest:
				return "item_shop_chestescape";
			case ItemType.Bundle_ShieldChest:
				return "item_shop_chestshield";
			// The armory and swarm crates use a "lootcrate_" prefix instead of "item_shop_", but
			// are still loaded through the item lookup like every other name here.
			case ItemType.Bundle_ArmoryCrate:
				return "lootcrate_armory";
			case ItemType.Bundle_SwarmCrate:
				return "lootcrate_invasion";
			// These bundles of 25 put the count before the name ("item_shop_25xalienarmor").
			// Bundle_ArmoryBlueprints, a few cases below, puts it after
			// ("item_shop_armoryblueprint25").
			case ItemType.Bundle_AlienArmor:
				return "item_shop_25xalienarmor";
			case ItemType.Bundle_AlienComponents:
				return "item_shop_25xalientechnologycomponents";
			case ItemType.Bundle_PowerCores:
				return "item_shop_25xalienpowercore";
			case ItemType.Bundle_DataDisks:
				return "item_shop_25xdatadisk";
			case ItemType.Bundle_ClassifiedDocuments:
				return "item_shop_25xclassifieddocument";
			case ItemType.Bundle_ArmoryBlueprints:
				return "item_shop_armoryblueprint25";
			// The relocation and returning-player packs use their own "item_volunteer_" and
			// "item_returning_" names instead of the shop prefix.
			case ItemType.Player_Move_Pack:
				return "item_volunteer_relocate_player";
			case ItemType.Player_Returning_Pack:
				return "item_returning_player";
			// Crafting materials use "item_crafting_" and keep underscores between words.
			// Crafting_DoronPlate returns "item_crafting_doron_plate", unlike the joined words of
			// the shop names.
			case ItemType.Crafting_BallisticPlates:
				return "item_crafting_ballistic_plates";
			case ItemType.Crafting_KevlarFiber:
				return "item_crafting_kevlar_fiber";
			case ItemType.Crafting_Ceramics:
				return "item_crafting_ceramics";
			case ItemType.Crafting_Titanium:
				return "item_crafting_titanium";
			case ItemType.Crafting_DoronPlate:
				return "item_crafting_doron_plate";
			case ItemType.Crafting_CarbonFiber:
				return "item_crafting_carbon_fiber";
			case ItemType.Crafting_Plastic:
				return "item_crafting_plastic";
			case ItemType.Crafting_DurableFabric:
				return "item_crafting_durable_fabric";
			case ItemType.Crafting_Leather:
				return "item_crafting_leather";
			case ItemType.Crafting_Rubber:
				return "item_crafting_rubber";
			case ItemType.Crafting_SyntheticFiber:
				return "item_crafting_synthetic_fiber";
			case ItemType.Crafting_Gunpowder:
				return "item_crafting_gunpowder";
			case ItemType.Crafting_Shells:
				return "item_crafting_shells";
			case ItemType.Crafting_Scope:
				return "item_crafting_scope";
			case ItemType.Crafting_Silencer:
				return "item_crafting_silencer";
			case ItemType.Crafting_Grip:
				return "item_crafting_grip";
			case ItemType.Crafting_Magazine:
				return "item_crafting_magazine";
			case ItemType.Crafting_Gunmetal:
				return "item_crafting_gunmetal";
			case ItemType.Crafting_ChromeAlloy:
				return "item_crafting_chrome_alloy";
			case ItemType.Crafting_Steel:
				return "item_crafting_steel";
			// The hero energy potions follow the same amount rule as VIP points: HeroEnergy_1000
			// returns "item_shop_heroenergypotion1k".
			case ItemType.HeroEnergy_100:
				return "item_shop_heroenergypotion100";
			case ItemType.HeroEnergy_500:
				return "item_shop_heroenergypotion500";
			case ItemType.HeroEnergy_1000:
				return "item_shop_heroenergypotion1k";
			// Unlisted items break out of the switch and get the placeholder name.
			default:
				break;
		}

		return spriteName;
	}

	/// <summary>
	/// Chooses the large icon name for an item. A large image covers a whole family, so the amount
	/// or duration is dropped: Currency4_2m and Currency4_30k both return "item_large_shop_food".
	/// Items without a case delegate to GetItemSpriteName, so the result is always a non-null
	/// string. Because GetBuffSpriteName calls this method, changes here also change buff icons.
	/// </summary>
	private static string GetItemLargeSpriteName(ItemType type)
	{
		switch (type)
		{
			// All nine speedup durations share "item_large_shop_speedup".
			case ItemType.Boost_3m:
			case ItemType.Boost_15m:
			case ItemType.Boost_1h:
			case ItemType.Boost_3h:
			case ItemType.Boost_8h:
			case ItemType.Boost_15h:
			case ItemType.Boost_1d:
			case ItemType.Boost_3d:
			case ItemType.Boost_10d:
				return "item_large_shop_speedup";
			case ItemType.Currency2_7k:
			case ItemType.Currency2_30k:
			case ItemType.Currency2_90k:
			case ItemType.Currency2_250k:
			case ItemType.Currency2_600k:
				return "item_large_shop_casinochips";
			case ItemType.Currency3_30k:
			case ItemType.Currency3_150k:
			case ItemType.Currency3_500k:
			case ItemType.Currency3_2m:
			case ItemType.Currency3_6m:
				return "item_large_shop_tech";
			case ItemType.Currency4_30k:
			case ItemType.Currency4_150k:
			case ItemType.Currency4_500k:
			case ItemType.Currency4_2m:
			case ItemType.Currency4_6m:
				return "item_large_shop_food";
			case ItemType.Currency5_30k:
			case ItemType.Currency5_150k:
			case ItemType.Currency5_500k:
			case ItemType.Currency5_2m:
			case ItemType.Currency5_6m:
				return "item_large_shop_oil";
			case ItemType.Currency6_30k:
			case ItemType.Currency6_150k:
			case ItemType.Currency6_500k:
			case ItemType.Currency6_2m:
			case ItemType.Currency6_6m:
				return "item_large_shop_alloy";
			case ItemType.Currency7_3k:
			case ItemType.Currency7_15k:
			case ItemType.Currency7_50k:
			case ItemType.Currency7_200k:
			case ItemType.Currency7_600k:
				return "item_large_shop_neutronium";
			case ItemType.Boost_Currency3_1d:
			case ItemType.Boost_Currency3_7d:
				return "item_large_shop_boosttech";
			case ItemType.Boost_Currency4_1d:
			case ItemType.Boost_Currency4_7d:
				return "item_large_shop_boostfood";
			case ItemType.Boost_Currency5_1d:
			case ItemType.Boost_Currency5_7d:
				return "item_large_shop_boostoil";
			case ItemType.Boost_Currency6_1d:
			case ItemType.Boost_Currency6_7d:
				return "item_large_shop_boostalloy";
			case ItemType.Boost_Currency7_1d:
			case ItemType.Boost_Currency7_7d:
				return "item_large_shop_boostneutronium";
			// The XP amounts and the timed XP boosts share "item_large_shop_heroxp", through two
			// separate label lists that could be merged without changing the result.
			case ItemType.HeroXP_5k:
			case ItemType.HeroXP_20k:
			case ItemType.HeroXP_100k:
			case ItemType.HeroXP_500k:
				return "item_large_shop_heroxp";
			case ItemType.Boost_HeroXP_6h:
			case ItemType.Boost_HeroXP_12h:
			case ItemType.Boost_HeroXP_1d:
				return "item_large_shop_heroxp";
			case ItemType.Shield_8h:
			case ItemType.Shield_1d:
			case ItemType.Shield_3d:
				return "item_large_shop_peaceshield";
			case ItemType.AntiScout_1d:
			case ItemType.AntiScout_7d:
				return "item_large_shop_antiscout";
			case ItemType.FakeArmy_8h:
				return "item_large_shop_fakearmy";
			// All seven VIP time durations share one large image. VIPTime_6h is listed last, but
			// label order inside a case group does not matter.
			case ItemType.VIPTime_30m:
			case ItemType.VIPTime_1h:
			case ItemType.VIPTime_2h:
			case ItemType.VIPTime_1d:
			case ItemType.VIPTime_7d:
			case ItemType.VIPTime_30d:
			case ItemType.VIPTime_6h:
				return "item_large_shop_viptime";
			case ItemType.VIPPoints_150:
			case ItemType.VIPPoints_300:
			case ItemType.VIPPoints_1000:
			case ItemType.VIPPoints_5000:
				return "item_large_shop_vippoints";
			// All four march boosts, speed and capacity alike, return
			// "item_large_shop_marchcapacity". The speed boosts therefore show the capacity image
			// in large form, even though their small icons differ.
			case ItemType.Boost_March_25PercentSpeed:
			case ItemType.Boost_March_50PercentSpeed:
			case ItemType.Boost_March_25PercentCapacity:
			case ItemType.Boost_March_50PercentCapacity:
				return "item_large_shop_marchcapacity";
			// Attack and defense boosts both return "item_large_shop_defenseboost".
			// GetBuffSpriteName inherits this, so attack buffs and defense buffs end up with the
			// same image.
			case ItemType.Boost_Combat_Attack_12h:
			case ItemType.Boost_Combat_Attack_1d:
			case ItemType.Boost_Combat_Defense_12h:
			case ItemType.Boost_Combat_Defense_1d:
				return "item_large_shop_defenseboost";
			case ItemType.Boost_MarchGather_24h:
			case ItemType.Boost_MarchGather_7d:
				return "item_large_shop_gather";
			case ItemType.HeroEnergy_100:
			case ItemType.HeroEnergy_500:
			case ItemType.HeroEnergy_1000:
				return "item_large_shop_heroenergypotion";
			// Items without a large image get their regular name here: PlayerRename gives
			// "item_shop_playerrename", and an item unmapped in both switches gives the
			// placeholder through the same call.
			default:
				return GetItemSpriteName(type);
		}
	}

	/// <summary>
	/// Chooses a buff icon by borrowing the large name of one representative item type. For
	/// example, ResourceGenerationFood uses Boost_Currency4_1d, which returns
	/// "item_large_shop_boostfood". The switch has no default, so any buff type not listed falls
	/// out to the null return at the end instead of getting a placeholder name.
	/// </summary>
	private static string GetBuffSpriteName(BuffType type)
	{
		switch (type)
		{
			// The 1d boost is used as the representative, but the 7d boost of each resource maps
			// to the same large name, so either would give the same result.
			case BuffType.ResourceGenerationAlloy:
				return GetItemLargeSpriteName(ItemType.Boost_Currency6_1d);
			case BuffType.ResourceGenerationFood:
				return GetItemLargeSpriteName(ItemType.Boost_Currency4_1d);
			case BuffType.ResourceGenerationNeutronium:
				return GetItemLargeSpriteName(ItemType.Boost_Currency7_1d);

			// Oil and tech follow the same pattern as the three resources above:
			// Boost_Currency5_1d gives "item_large_shop_boostoil" and Boost_Currency3_1d gives
			// "item_large_shop_boosttech".
			case BuffType.ResourceGenerationOil:
				return GetItemLargeSpriteName(ItemType.Boost_Currency5_1d);
			case BuffType.ResourceGenerationTech:
				return GetItemLargeSpriteName(ItemType.Boost_Currency3_1d);
			// Every attack buff shares one icon, whether it targets structures, troops,
			// prototypes, aliens, the carrier or the hero.
			case BuffType.AttackStructure:
			case BuffType.AttackLightInfantry:
			case BuffType.AttackHeavyInfantry:
			case BuffType.AttackVehicle:
			case BuffType.AttackAir:
			case BuffType.AttackBasicDefense:
			case BuffType.AttackAdvancedDefense:
			case BuffType.AttackExperimentalDefense:
			case BuffType.AttackAirDefense:
			case BuffType.AttackMechInfantry:
			case BuffType.AttackMechVehicle:
			case BuffType.AttackAntiAirAttack:
			case BuffType.AttackAntiPersonnelAttack:
			case BuffType.PrototypeInfantryAttack:
			case BuffType.PrototypeSniperAttack:
			case BuffType.PrototypeVehicleAttack:
			case BuffType.PrototypeAirAttack:
			case BuffType.AlienLightInfantryAttack:
			case BuffType.AlienHeavyInfantryAttack:
			case BuffType.AlienVehicleAttack:
			case BuffType.AlienAirVehicleAttack:
			case BuffType.CarrierAttack:
			case BuffType.HeroAttack:
				// Boost_Combat_Attack_12h resolves to "item_large_shop_defenseboost". That is the
				// same name the defense buffs below get from Boost_Combat_Defense_12h, so attack
				// and defense buffs are drawn alike.
				return GetItemLargeSpriteName(ItemType.Boost_Combat_Attack_12h);
			case BuffType.DefenseStructure:
			case BuffType.DefenseAir:
			case BuffType.DefenseLightInfantry:
			case BuffType.DefenseHeavyInfantry:
			case BuffType.DefenseVehicle:
			case BuffType.DefenseBasicDefense:
			case BuffType.DefenseAdvancedDefense:
			case BuffType.DefenseExperimentalDefense:
			case BuffType.DefenseAirDefense:
			case BuffType.DefenseMechInfantry:
			case BuffType.DefenseMechVehicle:
			case BuffType.DefenseMechAntiAir:
			case BuffType.DefenseMechAntiPersonnel:
			case BuffType.PrototypeInfantryDefense:
			case BuffType.PrototypeSniperDefense:
			case BuffType.PrototypeVehicleDefense:
			case BuffType.PrototypeAirDefense:
			case BuffType.AlienLightInfantryDefense:
			case BuffType.AlienHeavyInfantryDefense:
			case BuffType.AlienVehicleDefense:
			case BuffType.AlienAirVehicleDefense:
			case BuffType.CarrierDefense:
			case BuffType.HeroDefense:
				// The defense group mirrors the attack group. Its representative item goes through
				// the same combat-boost case in GetItemLargeSpriteName.
				return GetItemLargeSpriteName(ItemType.Boost_Combat_Defense_12h);
			// Gathering resolves through the 24h gather boost to "item_large_shop_gather". HeroXP
			// resolves through the 12h XP boost to "item_large_shop_heroxp".
			case BuffType.Gathering:
				return GetItemLargeSpriteName(ItemType.Boost_MarchGather_24h);
			case BuffType.HeroXP:
				return GetItemLargeSpriteName(ItemType.Boost_HeroXP_12h);
		}
		// Reached by any buff type not listed above. GetSprite(BuffType) passes this null name on
		// to GetItemSpriteResource without a check.
		return null;
	}
}
