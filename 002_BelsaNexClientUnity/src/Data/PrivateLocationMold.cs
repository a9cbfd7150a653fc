/*
 * Maps JSON keys onto the public fields of a mold tagged "private_location". OnParseKey assigns
 * one field per recognised key. The nested currency and unit arrays are built through
 * ParseBaseObjectArray, using the shared MoldManager and the inherited isMold flag. CloneNew
 * returns an empty instance, and DoClone copies every field into a new one. Keys that the switch
 * does not list are ignored, so their fields keep the default of 0 or null.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class PrivateLocationMold : JsonGameMold
    {
        public string target_subtype;
        public int x;
        public int y;
        public int monster_health;
        public long created_ts;
        public long expire_ts;
        public CurrencyMold[] currencies;
        public UnitMold[] units;

        public PrivateLocationMold() : base("private_location")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new PrivateLocationMold();
        }

        /// <summary>
        /// The copy shares the currencies and units array references with this instance, so
        /// changing an element through one is visible through the other.
        /// </summary>
        protected override object DoClone()
        {
            return new PrivateLocationMold
            {
                target_subtype = target_subtype,
                x = x,
                y = y,
                monster_health = monster_health,
                created_ts = created_ts,
                expire_ts = expire_ts,
                currencies = currencies,
                units = units
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            // Each call only assigns, so a key that arrives twice overwrites the value stored the
            // first time.
            switch (key)
            {
                case "target_subtype":
                    target_subtype = (string) value;
                    break;
                case "x":
                    x = (int) value;
                    break;
                case "y":
                    y = (int) value;
                    break;
                case "monster_health":
                    // monster_health goes through GetInt(false), while x and y use a direct cast;
                    // keep each key's accessor as it is when editing.
                    monster_health = value.GetInt(false);
                    break;
                case "created_ts":
                    created_ts = value.GetLong();
                    break;
                case "expire_ts":
                    expire_ts = value.GetLong();
                    break;
                case "currencies":
                    currencies = value.ParseBaseObjectArray<CurrencyMold>(moldManager, isMold);
                    break;
                case "units":
                    units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
