/*
 * Collapses groups of per-unit stat modifiers into one summary stat when every subtype in a group
 * is present and all share the same modifier. ConcatenateStats copies the input list and calls
 * ConcatenateSpecificStat once per group, in a fixed order, on that shared copy. Each call either
 * leaves the list alone or removes the group's stats and appends one stat with subtype "dummy",
 * whose Name is the group's key from the private fields. Because several groups overlap, an
 * earlier merge removes stats that a later group needs, so the call order decides which summary
 * appears. The "dummy" subtype keeps merged stats from being matched again.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;

public static class BuffUtils
{
		/// <summary>
		/// Each private string below becomes the Name of the merged stat built for one subtype
		/// group in ConcatenateStats.
		/// </summary>
		[TranslateAttribute("Troop Attack")]
		private static readonly string dummyBuffAttackName = "ui_dummy_buff_unit_attack_name";
		[TranslateAttribute("Troop Defense")]
		private static readonly string dummyBuffDefenseName = "ui_dummy_buff_unit_defense_name";
		[TranslateAttribute("Troop Health")]
		private static readonly string dummyBuffHealthName = "ui_dummy_buff_unit_health_name";
		[TranslateAttribute("Healing Speed")]
		private static readonly string dummyBuffHealingSpeedName = "ui_dummy_buff_healing_speed_name";
		[TranslateAttribute("Currency Generation")]
		private static readonly string dummyBuffCurrencyGenerationName = "ui_dummy_buff_currency_generation_name";
		[TranslateAttribute("Troop Production Speed")]
		private static readonly string dummyBuffUnitProductionSpeedName = "ui_dummy_buff_unit_production_speed_name";
		[TranslateAttribute("Troop and Defense Production Speed")]
		private static readonly string dummyBuffUnitDefenseProductionSpeedName = "ui_dummy_buff_unit_defense_production_speed_name";
		[TranslateAttribute("Infantry Healing Speed")]
		private static readonly string dummyBuffInfantryHealingSpeedName = "ui_dummy_buff_infantry_healing_speed_name";
		[TranslateAttribute("Specialized Healing Speed")]
		private static readonly string dummyBuffSpecializedHealingSpeedName = "ui_dummy_buff_specialized_healing_speed_name";
		[TranslateAttribute("Vehicle Healing Speed")]
		private static readonly string dummyBuffVehicleHealingSpeedName = "ui_dummy_buff_vehicle_healing_speed_name";
		[TranslateAttribute("Defense Salvage")]
		private static readonly string dummyBuffDefenseSalvageName = "ui_dummy_buff_defense_salvage_name";
		[TranslateAttribute("Vehicle Speed")]
		private static readonly string dummyBuffVehicleSpeedName = "ui_dummy_buff_vehicle_speed_name";
		[TranslateAttribute("Invader Speed")]
		private static readonly string dummyBuffHuntingSpeedName = "ui_dummy_buff_hunting_speed_name";
		[TranslateAttribute("Drone Mission Success")]
		private static readonly string dummyBuffDroneMissionSuccessName = "ui_dummy_buff_drone_mission_success_name";

		/// <summary>
		/// Each public array is one group. A group merges only when every subtype it lists is found
		/// with an identical modifier, so one missing or differing entry leaves all of that group's
		/// stats separate.
		/// </summary>
		public static string[] unitAttackModifier = new[]{ "light_infantry_attack_modifier", "heavy_infantry_attack_modifier", "vehicle_attack_modifier", "air_attack_modifier", "mech_infantry_attack_modifier", "mech_vehicle_attack_modifier", "prototype_infantry_attack_modifier", "prototype_vehicle_attack_modifier", "mech_antiair_attack_modifier", "mech_antipersonnel_attack_modifier", "prototype_air_attack_modifier", "prototype_sniper_attack_modifier", "alien_light_infantry_attack_modifier", "alien_heavy_infantry_attack_modifier", "alien_vehicle_attack_modifier", "alien_air_vehicle_attack_modifier" };
		public static string[] unitDefenseModifier = new[]{ "light_infantry_defense_modifier", "heavy_infantry_defense_modifier", "vehicle_defense_modifier", "air_defense_modifier", "mech_infantry_defense_modifier", "mech_vehicle_defense_modifier", "prototype_infantry_defense_modifier", "prototype_vehicle_defense_modifier", "mech_antiair_defense_modifier", "mech_antipersonnel_defense_modifier", "prototype_air_defense_modifier", "prototype_sniper_defense_modifier", "alien_light_infantry_defense_modifier", "alien_heavy_infantry_defense_modifier", "alien_vehicle_defense_modifier", "alien_air_vehicle_defense_modifier" };
		public static string[] unitHealthModifier = new[]{ "light_infantry_health_modifier", "heavy_infantry_health_modifier", "vehicle_health_modifier", "air_health_modifier", "mech_infantry_health_modifier", "mech_vehicle_health_modifier", "prototype_infantry_health_modifier", "prototype_vehicle_health_modifier", "mech_antiair_health_modifier", "mech_antipersonnel_health_modifier", "prototype_air_health_modifier", "prototype_sniper_health_modifier", "alien_light_infantry_health_modifier", "alien_heavy_infantry_health_modifier", "alien_vehicle_health_modifier", "alien_air_vehicle_health_modifier" };
		public static string[] unitHealSpeedModifier = new[]{ "light_infantry_hospital_speed_modifier", "heavy_infantry_hospital_speed_modifier", "vehicle_hospital_speed_modifier", "air_hospital_speed_modifier", "mech_infantry_hospital_speed_modifier", "mech_vehicle_hospital_speed_modifier", "prototype_infantry_hospital_speed_modifier", "prototype_vehicle_hospital_speed_modifier", "mech_antiair_hospital_speed_modifier", "mech_antipersonnel_hospital_speed_modifier", "prototype_air_hospital_speed_modifier", "prototype_sniper_hospital_speed_modifier", "alien_light_infantry_hospital_speed_modifier", "alien_heavy_infantry_hospital_speed_modifier", "alien_vehicle_hospital_speed_modifier", "alien_air_vehicle_hospital_speed_modifier" };
		public static string[] currencyGenerationModifier = new[]{ "currency3_generate_modifier", "currency4_generate_modifier", "currency5_generate_modifier", "currency6_generate_modifier", "currency7_generate_modifier" };
		public static string[] unitProductionSpeedModifier = new[]{ "light_infantry_produce_speed_modifier", "heavy_infantry_produce_speed_modifier", "vehicle_produce_speed_modifier", "air_produce_speed_modifier" };
		/// <summary>
		/// This array holds all four subtypes of unitProductionSpeedModifier plus four defense
		/// production subtypes.
		/// </summary>
		public static string[] unitDefenseProductionSpeedModifier = new[]{ "light_infantry_produce_speed_modifier", "heavy_infantry_produce_speed_modifier", "vehicle_produce_speed_modifier", "air_produce_speed_modifier", "basic_defense_produce_speed_modifier", "advanced_defense_produce_speed_modifier", "experimental_defense_produce_speed_modifier", "air_defense_produce_speed_modifier" };
		public static string[] infantryHealSpeedModifier = new[]{ "light_infantry_hospital_speed_modifier", "heavy_infantry_hospital_speed_modifier" };
		public static string[] specialisedHealSpeedModifier = new[]{"mech_infantry_hospital_speed_modifier", "mech_vehicle_hospital_speed_modifier", "prototype_infantry_hospital_speed_modifier", "prototype_vehicle_hospital_speed_modifier", "mech_antiair_hospital_speed_modifier", "mech_antipersonnel_hospital_speed_modifier", "prototype_air_hospital_speed_modifier", "prototype_sniper_hospital_speed_modifier", "alien_light_infantry_hospital_speed_modifier", "alien_heavy_infantry_hospital_speed_modifier", "alien_vehicle_hospital_speed_modifier", "alien_air_vehicle_hospital_speed_modifier"};
		public static string[] vehicleHealSpeedModifier = new[]{"vehicle_hospital_speed_modifier", "air_hospital_speed_modifier"};
		public static string[] defenseSalvageModifier = new[]{ "static_tier0_unit_save_modifier", "static_tier1_unit_save_modifier", "static_tier2_unit_save_modifier", "static_tier3_unit_save_modifier", "static_tier4_unit_save_modifier" };
		/// <summary>
		/// This array holds the same two subtypes as vehicleHealSpeedModifier.
		/// </summary>
		public static string[] vehicleSpeedModifier = new[]{ "vehicle_hospital_speed_modifier", "air_hospital_speed_modifier" };
		public static string[] huntingSpeedModifier = new[]{ "hunt_outgoing_speed_modifier", "hunt_incoming_speed_modifier" };
		public static string[] droneMissionSuccessModifier = new[]{ "drone_collect_failure_modifier", "drone_rescue_failure_modifier", "drone_salvage_failure_modifier" };

	/// <summary>
	/// Returns a new list and leaves the caller's list unchanged. The Stat objects themselves are
	/// shared between the two lists, not copied.
	/// </summary>
	public static List<Stat> ConcatenateStats( List<Stat> statList )
	{
		if( statList == null || statList.Count <= 0 ){
			// A null or empty input yields an empty list rather than null.
			return new List<Stat>( 0 );
		}

		// All merges mutate this copy in place. Each call sees the removals and additions made by
		// the calls before it.
		List<Stat> concatenatedStatList = new List<Stat>( statList );

		ConcatenateSpecificStat( dummyBuffAttackName, unitAttackModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffDefenseName, unitDefenseModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffHealthName, unitHealthModifier, concatenatedStatList );
		// The full heal-speed group runs before the infantry, specialised and vehicle heal groups,
		// which are subsets of it. If all 16 subtypes match, those later groups find nothing left
		// to merge.
		ConcatenateSpecificStat( dummyBuffHealingSpeedName, unitHealSpeedModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffCurrencyGenerationName, currencyGenerationModifier, concatenatedStatList );
		// The eight-entry production group runs before the four-entry one. When it merges, the
		// four shared subtypes are gone, and the smaller group cannot match.
		ConcatenateSpecificStat( dummyBuffUnitDefenseProductionSpeedName, unitDefenseProductionSpeedModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffUnitProductionSpeedName, unitProductionSpeedModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffInfantryHealingSpeedName, infantryHealSpeedModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffSpecializedHealingSpeedName, specialisedHealSpeedModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffVehicleHealingSpeedName, vehicleHealSpeedModifier, concatenatedStatList );
		ConcatenateSpecificStat( dummyBuffDefenseSalvageName, defenseSalvageModifier, concatenatedStatList );
                // Runs after the vehicle healing group, which has the same subtypes, so this group
                // can merge only when that one did not.
                ConcatenateSpecificStat( dummyBuffVehicleSpeedName, vehicleSpeedModifier, concatenatedStatList );
                ConcatenateSpecificStat( dummyBuffHuntingSpeedName, huntingSpeedModifier, concatenatedStatList );
                                ConcatenateSpecificStat( dummyBuffDroneMissionSuccessName, droneMissionSuccessModifier, concatenatedStatList );

                return concatenatedStatList;
	}

	/// <summary>
	/// Scans the subtypes in order, keeping the first modifier found, and stops at the first
	/// subtype that is absent or whose modifier differs. allMatches becomes true only when the last
	/// index is reached. For example, if all 16 attack subtypes carry 0.1, they are replaced by one
	/// stat with Modifier 0.1. If 15 carry 0.1 and one carries 0.2, nothing changes. An empty
	/// subtype array never enters the loop and changes nothing.
	/// </summary>
	public static void ConcatenateSpecificStat( string newStatName, string[] relatedStatSubtypes, List<Stat> statList )
	{
		bool statFound = false;
		double statConcatList = 0;
		bool allMatches = false;

		for( int i = 0; i < relatedStatSubtypes.Length; i ++ )
		{
			// Looks up the first non-dummy stat with this subtype. Later stats with the same
			// subtype are not examined.
			int statIndex = statList.FindIndex(s => !s.Subtype.Equals("dummy") && s.Subtype.Equals(relatedStatSubtypes[i]));

			// Modifiers are doubles compared with exact inequality, so 0.1 and 0.1000001 count as
			// different and stop the merge.
			if( statIndex < 0 || (statFound && statList[statIndex].Modifier != statConcatList) ) // All these stats must have the same modifier
				break;

			if( !statFound )
			{
				statFound = true;
				statConcatList = statList[statIndex].Modifier;
			}
							
			// Reaching this line on the final index means no earlier subtype broke the loop.
			if( i == relatedStatSubtypes.Length - 1 )
				allMatches = true;
		}

		if( allMatches )
		{
			// Removes only the first stat of each subtype. Any duplicate entries with the same
			// subtype stay in the list beside the new summary.
			foreach( string loopSubtype in relatedStatSubtypes )
			{
				Stat statToDel = statList.Find(s => s.Subtype.Equals(loopSubtype));
				statList.Remove( statToDel );
			}

			// The summary stat carries the shared modifier and the group's key as its Name.
			Stat dummyStat = Stat.Create ("dummy", 0);
			dummyStat.Modifier = statConcatList;
			dummyStat.Name = newStatName; 
			statList.Add( dummyStat );
		}
	}
}
