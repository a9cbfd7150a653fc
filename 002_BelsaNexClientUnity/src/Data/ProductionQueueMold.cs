/*
 * Holds a production queue read from JSON: four timestamps, a units array, an entry limit and two
 * help-request fields, each set by OnParseKey from its matching key. CloneNew gives a fresh
 * instance with default values, and DoClone copies all eight fields, sharing the units array
 * reference with the source.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ProductionQueueMold : JsonGameMold
    {
        public long start_ts;
        public long finish_ts;
        public long unit_ts;
        public long next_unit_ts;
        public UnitMold[] units;
        public int entry_limit;
        /// <summary>
        /// Starts at -1 and keeps that value when the JSON has no help_request_id key, so instances
        /// from CloneNew also hold -1 rather than 0.
        /// </summary>
        public long help_request_id = -1L;
        public bool help_request_allowed;

        public ProductionQueueMold() : base("production_queue") { }

        public override JsonGameMold CloneNew()
        {
            return new ProductionQueueMold();
        }

        protected override object DoClone()
        {
            return new ProductionQueueMold
            {
                start_ts = start_ts,
                finish_ts = finish_ts,
                unit_ts = unit_ts,
                next_unit_ts = next_unit_ts,
                units = units,
                entry_limit = entry_limit,
                help_request_id = help_request_id,
                help_request_allowed = help_request_allowed
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "start_ts":
                    start_ts = value.GetLong();
                    break;

                case "finish_ts":
                    finish_ts = value.GetLong();
                    break;

                case "unit_ts":
                    unit_ts = value.GetLong();
                    break;

                case "next_unit_ts":
                    next_unit_ts = value.GetLong();
                    break;

                case "units":
                    // Nested unit entries are parsed with the same MoldManager and inherited
                    // isMold flag that the queue itself was parsed with.
                    units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
                    break;

                case "entry_limit":
                    entry_limit = value.GetInt(false);
                    break;

                case "help_request_id":
                    help_request_id = value.GetLong();
                    break;

                case "help_request_allowed":
                    // This is a direct bool cast, so the JSON value has to hold a boolean rather
                    // than a number.
                    help_request_allowed = (bool) value;
                    break;
            }
        }
    }
}
