/*
 * Passes "challenge" to the MoldCreator base; Create returns a blank ChallengeMold,
 * GetMoldClassType names that type, and Convert casts a mold to ChallengeMold, then to Challenge.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeMoldCreator : MoldCreator<ChallengeMold>
	{
		public ChallengeMoldCreator() : base ("challenge")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Challenge)(ChallengeMold)mold; 
		}
		
		public override ChallengeMold Create()
		{
			return new ChallengeMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChallengeMold);
		}
	}
}
