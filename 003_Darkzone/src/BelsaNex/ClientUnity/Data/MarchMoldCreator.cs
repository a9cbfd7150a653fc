/*
 * Passes "march" to MoldCreator; Create returns a blank MarchMold, GetMoldClassType names that
 * type, and Convert casts a mold to MarchMold, then to March.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class MarchMoldCreator : MoldCreator<MarchMold>
	{
		public MarchMoldCreator() : base ("march")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (March)(MarchMold)mold; 
		}
		
		public override MarchMold Create()
		{
			return new MarchMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (MarchMold);
		}
	}
}
