/*
 * Holds one city's state as read from JSON, from map coordinates and timers to its structures,
 * units, slots and queues, and converts it into a City. OnParseKey fills fields by key and ignores
 * keys it does not match. Nested arrays are parsed with this city's isMold flag. Convert goes
 * through the explicit City cast, which throws when isMold is set, so this path yields a City only
 * when isMold is false. DoClone copies every field into a new CityMold, and the clone shares the
 * nested arrays with the original.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;

    public class CityMold : JsonGameMold
    {
        #region Variables

        public long uid;

        public int tag;

        /// <summary>
        /// x and y start at -1 rather than 0. A coordinate missing from the JSON therefore reads as
        /// -1, which can be told apart from a parsed 0.
        /// </summary>
        public int x = -1;

        public int y = -1;

        public int builders;

        public int demolition_time;

        public long demolition_ts;

        public long fake_army_until_ts;

        public long antiscout_until_ts;

        public long shield_until_ts;

        public int life;

        public int max_life;

        public long last_damaged_ts;

        public ProductionQueueMold[] production_queues;

        public StructureAllowanceMold[] structure_allowances;

        public StructureMold[] structures;

        public UnitMold[] units;

        public SlotMold[] slots;

        public ResourceRewardMold[] resource_rewards;

        #region virtual Fields
        /// <summary>
        /// These two counters are longs read with GetLong, unlike the int counts such as builders
        /// and life.
        /// </summary>
        public long _station_unit_count;
        public long _station_capacity;
        #endregion Virtual fields
        #endregion

        public CityMold()
            : base("city")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new CityMold();
        }

        protected override object DoClone()
        {
            // Value fields are copied. The six arrays are copied by reference, so the clone and
            // the original share the same structures, units, slots, queues, allowances and
            // rewards.
            return new CityMold
            {
                uid = uid,
                tag = tag,
                x = x,
                y = y,
                builders = builders,
                life = life,
                demolition_time = demolition_time,
                max_life = max_life,
                fake_army_until_ts = fake_army_until_ts,
                antiscout_until_ts = antiscout_until_ts,
                last_damaged_ts = last_damaged_ts,
                demolition_ts = demolition_ts,
                shield_until_ts = shield_until_ts,
                structure_allowances = structure_allowances,
                structures = structures,
                units = units,
                slots = slots,
                production_queues = production_queues,
                resource_rewards = resource_rewards,
                _station_unit_count = _station_unit_count,
                _station_capacity = _station_capacity
            };
        }

        /// <summary>
        /// Throws InvalidCastException when isMold is set, because it relies on the cast below
        /// rather than calling the City constructor itself.
        /// </summary>
        public override GameData Convert()
        {
            return (City) this;
        }

        /// <summary>
        /// Null input returns null before the isMold check, so casting a null CityMold never throws
        /// here.
        /// </summary>
        public static explicit operator City(CityMold cityData)
        {
            if (cityData == null)
            {
                return null;
            }

            // We want this cast to fail if the mold is not parsed yet, since we may have missed
            // children collections or objects
            if (cityData.isMold)
            {
                throw new System.InvalidCastException("Cannot cast from a mold");
            }

            return new City(cityData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "uid":
                    uid = value.GetLong();
                    break;
                case "tag":
                    tag = (int)value;
                    break;
                case "x":
                    x = value.GetInt(false);
                    break;
                case "y":
                    y = value.GetInt(false);
                    break;
                case "builders":
                    builders = (int)value;
                    break;
                case "life":
                    life = (int)value;
                    break;
                case "demolition_time":
                    demolition_time = (int)value;
                    break;
                case "max_life":
                    max_life = (int)value;
                    break;
                case "fake_army_until_ts":
                    fake_army_until_ts = value.GetLong(false);
                    break;
                case "antiscout_until_ts":
                    antiscout_until_ts = value.GetLong(false);
                    break;
                case "last_damaged_ts":
                    last_damaged_ts = value.GetLong(false);
                    break;
                case "demolition_ts":
                    demolition_ts = value.GetLong(false);
                    break;
                case "shield_until_ts":
                    shield_until_ts = value.GetLong(false);
                    break;
                case "structure_allowances":
                    // Nested collections receive the city's isMold flag, so they are parsed with
                    // the same flag as their parent.
                    structure_allowances = value.ParseBaseObjectArray<StructureAllowanceMold>(isMold);
                    break;
                case "structures":
                    structures = value.ParseBaseObjectArray<StructureMold>(isMold);
                    break;
                case "units":
                    units = value.ParseBaseObjectArray<UnitMold>(isMold);
                    break;
                case "production_queues":
                    production_queues = value.ParseBaseObjectArray<ProductionQueueMold>(isMold);
                    break;
                case "resource_rewards":
                    // resource_rewards passes an explicit null first argument, and slots passes
                    // its current value. The other arrays give only a type argument.
                    resource_rewards = value.ParseBaseObjectArray<ResourceRewardMold>(null, isMold);
                    break;
                case "slots":
                    slots = value.ParseBaseObjectArray(slots, isMold);
                    break;
                case "_station_unit_count":
                    _station_unit_count = value.GetLong();
                    break;
                case "_station_capacity":
                    _station_capacity = value.GetLong();
                    break;
            }
        }
    }
}
