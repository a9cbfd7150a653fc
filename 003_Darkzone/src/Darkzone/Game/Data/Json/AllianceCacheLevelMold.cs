/*
 * Holds one alliance cache level read from JSON: the experience it requires and its list of stats.
 * The constructor passes "alliance_cache_level" to the base type. OnParseKey sets the two fields
 * from matching keys and ignores any other key.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;


namespace BelsaNex.ClientUnity.Data
{
    public class AllianceCacheLevelMold : JsonGameMold
    {
        public int              xp_required;
        public StatMold[]       stats;

        public AllianceCacheLevelMold()
            : base("alliance_cache_level")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new AllianceCacheLevelMold();
        }

        protected override object DoClone()
        {
            // The clone gets the same stats array reference, so changing an element through either
            // object affects both.
            return new AllianceCacheLevelMold 
            {
                xp_required = this.xp_required,
                stats = this.stats
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "xp_required":
                    xp_required         = (int)value;
                    break;
                case "stats":
                    // Each stats element is parsed with the same mold manager and the isMold flag
                    // of this instance.
                    stats               = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
                    break;

                default:
                    break;
            }
        }
    }
}
