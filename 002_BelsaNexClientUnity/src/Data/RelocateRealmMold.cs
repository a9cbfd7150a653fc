/*
 * Pairs a realm id with an optional _name, both read from JSON in OnParseKey and copied by DoClone
 * into a new instance.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class RelocateRealmMold : JsonGameMold
    {
        public long realm;
        public string _name;

        public RelocateRealmMold() : base("relocate_realm") { }

        public override JsonGameMold CloneNew()
        {
            return new RelocateRealmMold();
        }

        protected override object DoClone()
        {
            return new RelocateRealmMold
            {
                realm = realm,
                _name = _name
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "realm":
                    realm = value.GetLong();
                    break;

                case "_name":
                    // The null check stops a null JsonData from reaching the string cast and
                    // leaves _name null instead.
                    _name = value != null ? (string)value : null;
                    break;
            }
        }
    }
}
