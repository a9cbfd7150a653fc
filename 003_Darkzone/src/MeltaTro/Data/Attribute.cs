/*
 * Builds game data with an integer value from an attribute mold, via constructor or explicit cast.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class Attribute : GameData
	{
		public Attribute (string type, string subtype) : base (type, subtype) {}
		
		public Attribute (AttributeMold mold) : this (mold.type, mold.subtype)
		{
			Value = mold.value;
		}
		
		public int Value { get; set; }
		
		public static explicit operator Attribute (AttributeMold mold)
		{
			// A null mold casts to null rather than throwing in the constructor.
			if (mold == null) return null;
			return new Attribute (mold);
		}
	}
}
