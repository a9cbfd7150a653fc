/*
 * Passes "captured_heroes" to the MoldCreator base; Create returns a blank CapturedHeroesMold,
 * GetMoldClassType names that type, and Convert casts a mold to CapturedHeroesMold, then to
 * CapturedHeroes.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CapturedHeroesMoldCreator : MoldCreator<CapturedHeroesMold>
	{
		public CapturedHeroesMoldCreator() : base ("captured_heroes")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (CapturedHeroes)(CapturedHeroesMold)mold; 
		}
		
		public override CapturedHeroesMold Create()
		{
			return new CapturedHeroesMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CapturedHeroesMold);
		}
	}
}
