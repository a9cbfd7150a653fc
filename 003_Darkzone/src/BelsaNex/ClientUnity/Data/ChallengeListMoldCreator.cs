/*
 * Passes "challenge_list" to the MoldCreator base; Create returns a blank ChallengeListMold,
 * GetMoldClassType names that type, and Convert casts a mold to ChallengeListMold, then to
 * ChallengeList.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeListMoldCreator : MoldCreator<ChallengeListMold>
	{
		public ChallengeListMoldCreator() : base ("challenge_list")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ChallengeList)(ChallengeListMold)mold; 
		}
		
		public override ChallengeListMold Create()
		{
			return new ChallengeListMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChallengeListMold);
		}
	}
}
