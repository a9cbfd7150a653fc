namespace Darkzone.Game.Data.Json
{
    using System;
    using BelsaNex.ClientUnity.Data;
    using LitJson;
    using BelsaNex.ClientUnity.Data.Interfaces;

    /// <summary>
    /// One structure in a city: identity, level, rally state, help-request state and nested levels,
    /// units, heroes, drone and slot.
    /// </summary>
    public class StructureMold : JsonGameMold, INameable
    {
        #region Variables

        public long uid;
        public long upgrade_ts;

        public string name;

        /// <summary>
        /// Marker to determine whether the user is allowed to upgrade it via
        /// the "ally build" mechanism.
        /// </summary>
        public bool ally_upgrade;
        public int position;

        public int level;

        public int unit_type;

        /// <summary>
        /// The x coordinate of the rally target.
        /// 0, if not applicable.
        /// </summary>
        public int rally_target_x;

        /// <summary>
        /// The y coordinate of the rally target.
        /// 0, if not applicable.
        /// </summary>
        public int rally_target_y;

        /// <summary>
        /// Maximum rally capacity.
        /// </summary>
        public int rally_capacity;

        /// <summary>
        /// The rally start timestamp.
        /// 0, if not applicable.
        /// </summary>
        public long rally_start_ts;

        /// <summary>
        /// Duration of a running rally in seconds.
        /// 0, if not applicable.
        /// </summary>
        public int rally_duration;

        /// <summary>
        /// The name of the rally target (city name or barbarian camp type).
        /// </summary>
        public string rally_target_name;

        /// <summary>
        /// The type of the rally target (city / module name).
        /// </summary>
        public string rally_target_type;

        /// <summary>
        /// Marker whether the user is allowed to create a help request for
        /// the corresponding structure.
        /// </summary>
        public bool help_request_allowed;

        /// <summary>
        /// The help request uid for a structure. should be 0 if the structure is not
        /// currently requesting help.
        /// </summary>
        public long help_request_id;

        public UnitGroupMold[] unit_groups;

        public UnitMold[] units;

        public string target_production_queue;

        public StructureLevelMold[] levels;

        public CurrencyMold[] currencies;

        public HeroMold[] heroes;

        public DroneMold drone;

        public SlotMold slot;
        #endregion Variables

        /// <summary>
        /// Set only when a uid key is parsed, so a uid of 0 can be told apart from an absent one.
        /// </summary>
        public bool hasUid = false;

        public StructureMold()
            : base("structure")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new StructureMold();
        }

        protected override object DoClone()
        {
            // Arrays and nested molds such as drone and slot are shared by reference with the
            // clone.
            return new StructureMold
            {
                uid = uid,
                name = name,
                ally_upgrade = ally_upgrade,
                position = position,
                level = level,
                upgrade_ts = upgrade_ts,
                rally_target_x = rally_target_x,
                rally_target_y = rally_target_y,
                rally_capacity = rally_capacity,
                rally_start_ts = rally_start_ts,
                rally_duration = rally_duration,
                rally_target_name = rally_target_name,
                rally_target_type = rally_target_type,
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
                help_request_id = help_request_id
            };
        }

        public StructureLevelMold GetBuildLevel()
        {
            // Needs at least two entries, since index 0 is the under-construction level. An array
            // of length 1 or less yields null.
            if (levels == null || levels.Length <= 1)
            {
                return null;
            }
            return levels[1]; // Level 0 is under construction, 1 is the build level
        }

        /// <summary>
        /// Returns the structure level for a given index.
        /// <see cref="GetBuildLevel"/>
        /// </summary>
        /// <param name="level">The array index</param>
        /// <returns>The structure level from levels array</returns>
        public StructureLevelMold GetLevelAt(int level)
        {
            // Negative indexes are not checked and throw from the array access.
            if (levels == null || level >= levels.Length)
            {
                return null;
            }
            return levels[level];
        }

        /// <summary>
        /// Gets the "structure level" (this will be 1 for level 1, etc).
        /// </summary>
        /// <returns>The structure max level or -1 if there are no levels</returns>
        public int GetStructureMaxLevel()
        {
            if (levels == null)
            {
                LogUtils.LogWarning("structure has no levels");
                return -1;
            }
            // With levels 0 to 3 present, Length is 4, so this returns 3. An empty array returns
            // -1 without the warning.
            return levels.Length - 1; // Level 0 is under construction, 1 is the build level
        }

        public override GameData Convert()
        {
            return (Structure)this;
        }

        public static explicit operator Structure(StructureMold structureData)
        {
            if (structureData == null)
            {
                return null;
            }
            return new Structure(structureData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "uid":
                    uid = value.GetLong();
                    hasUid = true;
                    break;
                case "name":
                    name = (string)value;
                    break;
                case "ally_upgrade":
                    ally_upgrade = (bool)value;
                    break;
                case "level":
                    level = (int)value;
                    break;
                case "position":
                    position = (int)value;
                    break;
                case "upgrade_ts":
                    upgrade_ts = value.GetLong(false);
                    break;
                case "units":
                    units = value.ParseBaseObjectArray<UnitMold>(isMold);
                    break;
                case "unit_groups":
                    unit_groups = value.ParseBaseObjectArray<UnitGroupMold>(null, isMold);
                    break;
                case "target_production_queue":
                    target_production_queue = value.GetString();
                    break;
                case "unit_type":
                    unit_type = (int)value;
                    break;
                case "levels":
                    levels = value.ParseBaseObjectArray(levels, isMold);
                    break;
                case "currencies":
                    currencies = value.ParseBaseObjectArray<CurrencyMold>(isMold);
                    break;
                case "heroes":
                    // set heroes to null on mold, else crash
                    heroes = isMold ? null : value.ParseBaseObjectArray<HeroMold>(isMold);
                    break;
                case "drone":
                    // The drone is always parsed with the mold flag false, whatever this
                    // structure's isMold is.
                    drone = value.ParseBaseObject<DroneMold>(false);
                    break;
                case "slot":
                    slot = value.ParseBaseObject<SlotMold>(isMold);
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
                    // Rally strings use the non-strict GetString(false) read.
                    rally_target_name = value.GetString(false);
                    break;
                case "rally_target_type":
                    rally_target_type = value.GetString(false);
                    break;
            }
        }

        public string GetName()
        {
            return name;
        }
    }
}
