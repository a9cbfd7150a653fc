/*
 * Builds a GameData record from a RelocateRealmMold by passing its type and subtype to the base
 * and copying realm and _name.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class RelocateRealm: GameData
	{
		public long Realm { get; set; }
		
		public string Name { get; set; }

		public RelocateRealm(string type, string subtype ) : base(type, subtype)
		{
		}

		public RelocateRealm(RelocateRealmMold mold) : this(mold.type, mold.subtype)
		{
			Realm = mold.realm;
			Name = mold._name;
		}

		public static explicit operator RelocateRealm(RelocateRealmMold mold)
		{
			// A null mold casts to null instead of throwing.
			if (mold == null) return null;
			
			return new RelocateRealm(mold);
		}
	}
}
