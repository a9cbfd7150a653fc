/*
 * Holds an alliance entry as GameData, built either directly from values or from a
 * NapAllianceMold, whose underscore-prefixed alliance fields supply the name, tag and realm.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class NapAlliance : GameData
    {
        /// <summary>
        /// Both type and subtype are fixed to "nap_alliance", so every entry built from raw values
        /// carries that category.
        /// </summary>
        public NapAlliance(long allianceUid, long addedTime, string name, string tag, long realmUid) : this(
            "nap_alliance", "nap_alliance")
        {
            Alliance = allianceUid;
            AddedTime = addedTime;
            Name = name;
            Tag = tag;
            RealmUid = realmUid;
        }

        public NapAlliance(string type, string subtype) : base(type, subtype)
        {
        }

        public NapAlliance(NapAllianceMold mold) : this(mold.type, mold.subtype)
        {
            Alliance = mold.alliance;
            AddedTime = mold.added_ts;
            Name = mold._alliance_name;
            Tag = mold._alliance_tag;
            RealmUid = mold._alliance_realm;
        }

        public long Alliance { get; set; }
        public long AddedTime { get; set; }

        public string Name { get; set; }
        public string Tag { get; set; }

        public long RealmUid { get; set; }

        /// <summary>
        /// A null mold yields null instead of throwing, so a missing mold converts to a missing
        /// entry.
        /// </summary>
        public static explicit operator NapAlliance(NapAllianceMold mold)
        {
            return mold == null ? null : new NapAlliance(mold);
        }
    }
}
