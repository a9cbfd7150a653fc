/*
 * Holds one nap alliance entry read from JSON: an alliance id, when the entry was added, and that
 * alliance's name, tag and realm. Convert turns it into a NapAlliance through the explicit cast.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;

    public class NapAllianceMold : JsonGameMold
    {
        #region Variables

        public long alliance;
        public long added_ts;
        public string _alliance_name;
        public string _alliance_tag;
        public long _alliance_realm;

        #endregion

        public NapAllianceMold()
            : base("nap_alliance")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new NapAllianceMold();
        }

        protected override object DoClone()
        {
            // Every field is a number or a string, so the clone shares nothing mutable with the
            // original.
            return new NapAllianceMold
                {
                    alliance = alliance,
                    added_ts = added_ts,
                    _alliance_name = _alliance_name,
                    _alliance_tag = _alliance_tag,
                    _alliance_realm = _alliance_realm
                };
        }

        public override GameData Convert()
        {
            return (NapAlliance) this;
        }

        public static explicit operator NapAlliance(NapAllianceMold mold)
        {
            // A null mold gives a null NapAlliance instead of an exception. Convert always passes
            // this, so it always gets a new instance.
            return mold == null ? null : new NapAlliance(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "alliance":
                    alliance = value.GetLong(false);
                    break;
                case "added_ts":
                    added_ts = value.GetLong(false);
                    break;
                case "_alliance_name":
                    // The name and tag use GetString with no argument. The alliance id and
                    // added_ts use GetLong(false).
                    _alliance_name = value.GetString();
                    break;
                case "_alliance_tag":
                    _alliance_tag = value.GetString();
                    break;
                case "_alliance_realm":
                    _alliance_realm = value.GetLong();
                    break;
            }
        }
    }
}
