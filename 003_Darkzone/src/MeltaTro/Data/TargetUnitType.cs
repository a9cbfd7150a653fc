/*
 * Builds TargetUnitType game data from a TargetUnitTypeMold, copying its type, subtype and target
 * subtype.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class TargetUnitType : GameData
    {
        public TargetUnitType(string type, string subtype) : base(type, subtype) {}

        public TargetUnitType(TargetUnitTypeMold mold) : this(mold.type, mold.subtype)
        {
            TargetSubtype = mold.target_subtype;
        }

        public string TargetSubtype { get; set; }

		/// <summary>
		/// A null mold casts to null, so only non-null molds reach the constructor that
		/// dereferences them.
		/// </summary>
		public static explicit operator TargetUnitType(TargetUnitTypeMold mold)
		{
		    return mold == null ? null : new TargetUnitType(mold);
		}
    }
}
