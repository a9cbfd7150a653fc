/*
 * Builds a GameData record from a TargetLocationMold by passing its type and subtype to the base
 * and copying target subtype, spawn amount and spawn chance.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class TargetLocation: GameData
	{
		public string TargetSubtype { get; set; }
		
		public int SpawnAmount { get; set; }
		
		public double SpawnChance { get; set; }

		public TargetLocation(string type, string subtype ) : base(type, subtype)
		{
		}

		public TargetLocation(TargetLocationMold mold) : this(mold.type, mold.subtype)
		{
			TargetSubtype = mold.target_subtype;
			SpawnAmount = mold.spawn_amount;
			SpawnChance = mold.spawn_chance;
		}

		public static explicit operator TargetLocation(TargetLocationMold mold)
		{
			// A null mold casts to null instead of throwing.
			if (mold == null) return null;
			
			return new TargetLocation(mold);
		}
	}
}
