/*
 * Passes "combat_type" to the MoldCreator base; Create returns a blank CombatTypeMold,
 * GetMoldClassType names that type, and Convert casts a mold to CombatTypeMold, then to
 * CombatType.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CombatTypeMoldCreator : MoldCreator<CombatTypeMold>
	{
		public CombatTypeMoldCreator() : base ("combat_type")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (CombatType)(CombatTypeMold)mold; 
		}
		
		public override CombatTypeMold Create()
		{
			return new CombatTypeMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CombatTypeMold);
		}
	}
}
