/*
 * Holds one set bonus as two arrays, attributes and stats, each parsed from JSON into its own mold
 * type through ParseBaseObjectArray. Other keys are ignored, and clones share both arrays with the
 * source.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ItemSetBonusMold : JsonGameMold
    {
        public AttributeMold[] attributes;
        public StatMold[] stats;

        public ItemSetBonusMold() : base("item_set_bonus")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new ItemSetBonusMold();
        }

        protected override object DoClone()
        {
            return new ItemSetBonusMold
            {
                attributes = attributes,
                stats = stats
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            // There is no default branch, so an unmatched key leaves both fields as they were.
            switch (key)
            {
                case "attributes":
                    attributes = value.ParseBaseObjectArray<AttributeMold>(moldManager, isMold);
                    break;
                case "stats":
                    stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
