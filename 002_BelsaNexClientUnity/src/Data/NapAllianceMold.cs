/*
 * Records one alliance entry: a numeric alliance id, the time it was added, and five
 * underscore-prefixed values for that alliance. OnParseKey maps each JSON key onto the field of
 * the same name and ignores other keys. It reads numbers through GetLong or GetInt rather than
 * casts. All seven fields are strings or numbers, so the copy made by DoClone shares nothing
 * mutable with its source.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class NapAllianceMold : JsonGameMold
    {
        public long alliance;
        public long added_ts;
        public string _alliance_name;
        public string _alliance_tag;
        public long _alliance_realm;
        public int _alliance_faction;
        public int _alliance_icon;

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
            return new NapAllianceMold()
            {
                alliance = this.alliance,
                added_ts = this.added_ts,
                _alliance_name = this._alliance_name,
                _alliance_tag = this._alliance_tag,
                _alliance_realm = this._alliance_realm,
                _alliance_faction = this._alliance_faction,
                _alliance_icon = this._alliance_icon,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "alliance":
                    alliance = value.GetLong();
                    break;

                case "added_ts":
                    added_ts = value.GetLong();
                    break;

                case "_alliance_name":
                    // Name and tag are read with GetString(true), unlike the plain GetString calls
                    // in other molds. What the argument does is decided inside GetString.
                    _alliance_name = value.GetString(true);
                    break;

                case "_alliance_tag":
                    _alliance_tag = value.GetString(true);
                    break;

                case "_alliance_realm":
                    _alliance_realm = value.GetLong();
                    break;

                case "_alliance_faction":
                    // Faction and icon are stored as ints through GetInt, while realm is a long
                    // through GetLong.
                    _alliance_faction = value.GetInt();
                    break;

                case "_alliance_icon":
                    _alliance_icon = value.GetInt();
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
