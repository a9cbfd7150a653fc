/*
 * Passes "challenge_contrib" to the MoldCreator base; Create returns a blank ChallengeContribMold,
 * GetMoldClassType names that type, and Convert casts a mold to ChallengeContribMold, then to
 * ChallengeContrib.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeContribMoldCreator : MoldCreator<ChallengeContribMold>
	{
		public ChallengeContribMoldCreator() : base ("challenge_contrib")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ChallengeContrib)(ChallengeContribMold)mold; 
		}
		
		public override ChallengeContribMold Create()
		{
			return new ChallengeContribMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChallengeContribMold);
		}
	}
}
