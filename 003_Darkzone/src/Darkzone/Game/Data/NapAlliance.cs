/*
 * Holds another alliance's id, added time, name, tag and realm id as game data, built either
 * directly from values or from a mold.
 */
using Darkzone.Game.Data.Json;
using LibJsonSchema;
using LitJson;

namespace Darkzone.Game.Data
{
    public class NapAlliance : BelsaNex.ClientUnity.Data.GameData
    {
        /// <summary>
        /// Builds an entry from plain values with type and subtype fixed to nap_alliance, whereas
        /// the mold constructor keeps the mold's own type and subtype.
        /// </summary>
        public NapAlliance(long allianceUid, long addedTime, string name, string tag, long realmUid)
            : this("nap_alliance", "nap_alliance")
        {
            Alliance = allianceUid;
            AddedTime = addedTime;
            Name = name;
            Tag = tag;
            RealmUid = realmUid;
        }

        public NapAlliance(string type, string subtype) : base(type, subtype) { }

        public NapAlliance(NapAllianceMold mold) : this(mold.type, mold.subtype)
        {
            Alliance = mold.alliance;
            AddedTime = mold.added_ts;
            // Name, tag and realm are copied from the mold's underscore-prefixed alliance fields.
            Name = mold._alliance_name;
            Tag = mold._alliance_tag;
            RealmUid = mold._alliance_realm;
        }

        public long Alliance { get; set; }
        public long AddedTime { get; set; }
        public string Name { get; set; }
        public string Tag { get; set; }
        public long RealmUid { get; set; }
    }
}
