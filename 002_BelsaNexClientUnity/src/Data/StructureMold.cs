/*
 * Holds one structure's state or definition, filled from JSON key by key: its level definitions,
 * rally details, help request data and nested unit, hero, currency, drone and slot records.
 * OnParseKey fills fields from keys it knows and ignores all others. DoClone copies every field
 * into a new instance and shares arrays and nested objects by reference. The level helpers read
 * the levels array, treating the entry at index 1 as the build level and the last index as the
 * highest level.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class StructureMold : JsonGameMold, INameable {
		public long uid = 0;
		public long upgrade_ts = 0;
		public string name = null;
		public bool ally_upgrade = false;

		public int position = 0;
		public int level = 0;
		public int unit_type = 0;
		public int demolish_minimum = 0;

		public int rally_target_x = 0;
		public int rally_target_y = 0;
		/// <summary>
		/// The rally icon defaults to -1 rather than 0, as help_request_id does below, so a parsed
		/// 0 can be told apart from an unset value.
		/// </summary>
		public int rally_target_player_icon = -1;
		public int rally_capacity = 0;
		public long rally_start_ts = 0;
		public int rally_duration = 0;
		public string rally_target_name = null;
		public string rally_target_type = null;

		public bool help_request_allowed = false;
		public long help_request_id = -1;

		public UnitGroupMold[] unit_groups = null;
		public UnitMold[] units = null;

		public string target_production_queue = null;

		public StructureLevelMold[] levels = null;
		public CurrencyMold[] currencies = null;

		public HeroMold[] heroes = null;
		public DroneMold drone = null;
		public SlotMold slot = null;

		/// <summary>
		/// Set only when a uid key is parsed, so a real uid of 0 can be told apart from no uid at
		/// all.
		/// </summary>
		public bool hasUid = false;


		#region constructor
		public StructureMold() : base("structure") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new StructureMold();
		}

		protected override System.Object DoClone() {
			// Arrays and nested molds are copied as references, so changing an element of the
			// clone's levels or units also changes the source.
			return new StructureMold() {
				uid = uid,
				name = name,
				ally_upgrade = ally_upgrade,
				position = position,
				level = level,
				upgrade_ts = upgrade_ts,
				demolish_minimum = demolish_minimum,
				rally_target_x = rally_target_x,
				rally_target_y = rally_target_y,
				rally_capacity = rally_capacity,
				rally_start_ts = rally_start_ts,
				rally_duration = rally_duration,
				rally_target_name = rally_target_name,
				rally_target_type = rally_target_type,
				rally_target_player_icon = rally_target_player_icon,
				unit_type = unit_type,
				units = units,
				unit_groups = unit_groups,
				target_production_queue = target_production_queue,
				drone = drone,
				slot = slot,
				levels = levels,
				currencies = currencies,
				heroes = heroes,
				hasUid = hasUid,
				help_request_allowed = help_request_allowed,
				help_request_id = help_request_id,
			};
		}

		/// <summary>
		/// A null array or one with fewer than two entries gives null; with three entries the
		/// second one, levels[1], is returned.
		/// </summary>
		public StructureLevelMold GetBuildLevel() {
			if(levels == null || levels.Length <= 1) {
				return null;
			} else {
				return levels[1];
			}
		}

		/// <summary>
		/// Expects a non-negative level. A null array, or a level at or past the array length,
		/// gives null, so level 4 with four entries returns null.
		/// </summary>
		public StructureLevelMold GetLevelAt(int level) {
			if(levels == null || level >= levels.Length) {
				return null;
			} else {
				return levels[level];
			}
		}

		/// <summary>
		/// Returns the highest index into levels, so five entries give 4, the largest value
		/// GetLevelAt accepts; a null array logs a warning and returns -1.
		/// </summary>
		public int GetStructureMaxLevel() {
			if(levels == null) {
				LogUtils.LogWarning("structure has no levels");
				return -1;
			}
			return levels.Length - 1;
		}


		/// <summary>
		/// Keys that match no case are ignored, and a key absent from the JSON leaves its field at
		/// the default set above.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "uid":
				uid = value.GetLong();
				// Marks that a uid arrived, even when its value is 0.
				hasUid = true;
				break;
			case "name":
				name = (string) value;
				break;
			case "ally_upgrade":
				ally_upgrade = (bool) value;
				break;
			case "position":
				position = (int) value;
				break;
			case "level":
				level = (int) value;
				break;
			case "upgrade_ts":
				upgrade_ts = value.GetLong(false);
				break;
			case "units":
				units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
				break;
			case "unit_groups":
				unit_groups = value.ParseBaseObjectArray<UnitGroupMold>(moldManager, isMold);
				break;
			case "target_production_queue":
				target_production_queue = value.GetString();
				break;
			case "unit_type":
				unit_type = (int) value;
				break;
			case "levels":
				levels = value.ParseBaseObjectArray<StructureLevelMold>(moldManager, isMold);
				break;
			case "currencies":
				currencies = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
				break;
			case "heroes":
				// When parsing as a mold, heroes is set to null whatever the JSON holds; otherwise
				// the array is parsed with this object's flag.
				if(isMold) {
					heroes = null; //ignore heroes in mold
				} else {
					heroes = value.ParseBaseObjectArray<HeroMold>(moldManager, this.isMold);
				}
				break;
			case "drone":
				// The drone is always parsed with false as the flag, not with this instance's
				// isMold value.
				drone = value.ParseBaseObject<DroneMold>(moldManager, false);
				break;
			case "slot":
				slot = value.ParseBaseObject<SlotMold>(moldManager, isMold);
				break;
			case "help_request_id":
				help_request_id = value.GetLong(false);
				break;
			case "help_request_allowed":
				help_request_allowed = (bool) value;
				break;
			case "rally_target_x":
				rally_target_x = value.GetInt(false);
				break;
			case "rally_target_y":
				rally_target_y = value.GetInt(false);
				break;
			case "rally_capacity":
				rally_capacity = value.GetInt(false);
				break;
			case "rally_start_ts":
				rally_start_ts = value.GetLong(false);
				break;
			case "rally_duration":
				rally_duration = value.GetInt(false);
				break;
			case "rally_target_name":
				rally_target_name = value.GetString(false);
				break;
			case "rally_target_type":
				rally_target_type = value.GetString(false);
				break;
			case "rally_target_player_icon":
				rally_target_player_icon = value.GetInt(false);
				break;
			case "demolish_minimum":
				demolish_minimum = value.GetInt(false);
				break;
			}
		}

		public string GetName() {
			return name;
		}
	}
}
