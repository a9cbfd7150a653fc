/*
 * Builds a GameData record from a TargetSaleMold by passing its type and subtype to the base and
 * copying target subtype and the active flag.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class TargetSale: GameData
	{
		public string TargetSubtype { get; set; }
		
		public bool Active { get; set; }
		
		public TargetSale(string type, string subtype ) : base(type, subtype)
		{
		}

		public TargetSale(TargetSaleMold mold) : this(mold.type, mold.subtype)
		{
			TargetSubtype = mold.target_subtype;
			Active = mold.active;
		}

		public static explicit operator TargetSale(TargetSaleMold mold)
		{
			// A null mold casts to null.
			if (mold == null) return null;

			return new TargetSale(mold);
		}
	}
}
