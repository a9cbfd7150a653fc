/*
 * Turns an AllianceControlMold into game data holding the alliance id and its points, with the
 * alliance's name, tag and icon copied into public fields.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class AllianceControl : GameData
    {
        /// <summary>
        /// Filled only by the mold constructor; the type/subtype constructor leaves these at null,
        /// null and 0.
        /// </summary>
        public string networkAllianceName;
        public string networkAllianceTag;
        public int networkAllianceIcon;


        public AllianceControl(string type, string subtype) : base(type, subtype)
        {

        }

        public AllianceControl(AllianceControlMold mold) : this(mold.type, mold.subtype)
        {
            Points = mold.points;
            Alliance = mold.alliance;

            networkAllianceName = mold._alliance_name;
            networkAllianceTag = mold._alliance_tag;
            networkAllianceIcon = mold._alliance_icon;
        }

        public int Points { get; set; }

        public long Alliance { get; set; }

        public static explicit operator AllianceControl(AllianceControlMold mold)
        {
            return mold == null ? null : new AllianceControl(mold);
        }
    }
}
