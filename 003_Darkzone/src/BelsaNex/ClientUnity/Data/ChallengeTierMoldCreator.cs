/*
 * Passes "challenge_tier" to the MoldCreator base; Create returns a blank ChallengeTierMold,
 * GetMoldClassType names that type, and Convert casts a mold to ChallengeTierMold, then to
 * ChallengeTier.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeTierMoldCreator : MoldCreator<ChallengeTierMold>
	{
		public ChallengeTierMoldCreator() : base ("challenge_tier")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ChallengeTier)(ChallengeTierMold)mold; 
		}
		
		public override ChallengeTierMold Create()
		{
			return new ChallengeTierMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChallengeTierMold);
		}
	}
}
