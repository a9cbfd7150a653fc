/*
 * Holds two values read from JSON: a target_location string and a realm_age_days count. Clones
 * copy both, and any other key is left unparsed.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class LocationDowngradeMold : JsonGameMold
    {
        public string target_location;
        public int realm_age_days;

        public LocationDowngradeMold() : base("location_downgrade")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new LocationDowngradeMold();
        }

        protected override object DoClone()
        {
            return new LocationDowngradeMold
            {
                target_location = target_location,
                realm_age_days = realm_age_days
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "target_location":
                    // Both cases use LitJson explicit casts, which throw unless the value is held
                    // as a string or an int respectively.
                    target_location = (string)value;
                    break;
                case "realm_age_days":
                    realm_age_days = (int)value;
                    break;
                default:
                    break;
            }
        }
    }
}
