/*
 * Describes a march read from JSON. OnParseKey maps each known key onto a public field, turns the
 * nested hero, currencies, units, intersects, unit groups and location into their own mold types,
 * and ignores unknown keys. Two fields carry state beyond the raw value. hasCarrierId records
 * whether a carrier_id was given, and destination_player_icon starts at -1 so an absent key can be
 * told apart from icon 0. DoClone carries both the flag and that -1 default into a shallow copy
 * whose arrays and nested molds are shared.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class MarchMold : JsonGameMold
    {
        public long id;
        public long carrier_id;
        /// <summary>
        /// Has no key of its own and is set only inside the carrier_id case. It stays false when
        /// the JSON has no carrier_id, which lets callers tell a missing carrier from id 0.
        /// </summary>
        public bool hasCarrierId;
        public bool hidden;
        public int intent;
        public int stage;
        public int start_x;
        public int start_y;
        public int destination_x;
        public int destination_y;
        public int chain_attack;
        public int max_contest;
        public string destination_name;
        public string destination_subtype;
        /// <summary>
        /// Defaults to -1 and is replaced only when the destination_player_icon key is parsed.
        /// </summary>
        public int destination_player_icon = -1;
        public long stage_start_ts;
        public long stage_complete_ts;
        public bool free_recall;
        public HeroMold hero;
        public CurrencyMold[] currencies;
        public UnitMold[] units;
        public GridNodeMold[] intersects;
        public UnitGroupMold[] unit_groups;
        public long alliance;
        public double gather_modifier;
        public string _carrier_subtype;
        public int _carrier_level;
        public LocationMold _location;
        public string _alliance_name;
        public string _alliance_tag;

        public MarchMold() : base("march")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new MarchMold();
        }

        protected override object DoClone()
        {
            // Scalars are copied by value, but currencies, units, intersects, unit_groups, hero
            // and _location are shared references, so changing them through the clone affects the
            // source.
            return new MarchMold
            {
                id = id,
                carrier_id = carrier_id,
                hasCarrierId = hasCarrierId,
                hidden = hidden,
                intent = intent,
                stage = stage,
                start_x = start_x,
                start_y = start_y,
                destination_x = destination_x,
                destination_y = destination_y,
                destination_name = destination_name,
                destination_subtype = destination_subtype,
                destination_player_icon= destination_player_icon,
                stage_start_ts = stage_start_ts,
                stage_complete_ts = stage_complete_ts,
                currencies = currencies,
                hero = hero,
                units = units,
                intersects = intersects,
                unit_groups = unit_groups,
                free_recall = free_recall,
                chain_attack = chain_attack,
                max_contest = max_contest,
                alliance = alliance,
                gather_modifier = gather_modifier,
                _carrier_subtype = _carrier_subtype,
                _carrier_level = _carrier_level,
                _location = _location,
                _alliance_name = _alliance_name,
                _alliance_tag = _alliance_tag
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "id":
                    // Uses GetLong with no argument, unlike the long fields further down, which
                    // pass false.
                    id = value.GetLong();
                    break;
                case "carrier_id":
                    // Only a non-null JsonData sets the flag and the id. A null value leaves both
                    // untouched, including a flag already set to true on this instance.
                    if (value != null)
                    {
                        hasCarrierId = true;
                        carrier_id = value.GetLong();
                    }
                    break;
                case "intent":
                    // The intent, stage and four coordinate fields use direct LitJson casts, which
                    // throw unless the value is held as an int.
                    intent = (int)value;
                    break;
                case "stage":
                    stage = (int)value;
                    break;
                case "start_x":
                    start_x = (int)value;
                    break;
                case "start_y":
                    start_y = (int)value;
                    break;
                case "destination_x":
                    destination_x = (int)value;
                    break;
                case "destination_y":
                    destination_y = (int)value;
                    break;
                case "destination_name":
                    destination_name = value.GetString(false);
                    break;
                case "destination_subtype":
                    destination_subtype = value.GetString(false);
                    break;
                case "destination_player_icon":
                    destination_player_icon = value.GetInt(false);
                    break;
                case "stage_start_ts":
                    stage_start_ts = value.GetLong(false);
                    break;
                case "stage_complete_ts":
                    stage_complete_ts = value.GetLong(false);
                    break;
                case "currencies":
                    currencies = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;
                case "hero":
                    hero = value.ParseBaseObject<HeroMold>(moldManager, isMold);
                    break;
                case "units":
                    units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
                    break;
                case "intersects":
                    intersects = value.ParseBaseObjectArray<GridNodeMold>(moldManager, isMold);
                    break;
                case "unit_groups":
                    unit_groups = value.ParseBaseObjectArray<UnitGroupMold>(moldManager, isMold);
                    break;
                case "gather_modifier":
                    // The only fractional field here, read with GetDouble like spawn_chance in
                    // LocationMold.
                    gather_modifier = value.GetDouble();
                    break;
                case "alliance":
                    alliance = value.GetLong(false);
                    break;
                case "free_recall":
                    free_recall = (bool)value;
                    break;
                case "chain_attack":
                    chain_attack = value.GetInt(false);
                    break;
                case "max_contest":
                    max_contest = value.GetInt(false);
                    break;
                case "hidden":
                    // Read with GetBoolean, whereas free_recall uses a direct cast.
                    hidden = value.GetBoolean();
                    break;
                case "_carrier_subtype":
                    _carrier_subtype = value.GetString(false);
                    break;
                case "_carrier_level":
                    _carrier_level = value.GetInt(false);
                    break;
                case "_location":
                    // The nested location is parsed with a fixed false flag rather than this
                    // march's isMold value, as ItemMold does for category.
                    _location = value.ParseBaseObject<LocationMold>(moldManager, false);
                    break;
                case "_alliance_name":
                    _alliance_name = value.GetString(false);
                    break;
                case "_alliance_tag":
                    _alliance_tag = value.GetString(false);
                    break;
                // Keys without a case are ignored, so untouched fields keep their defaults,
                // including the -1 icon.
                default:
                    break;
            }
        }
    }
}
