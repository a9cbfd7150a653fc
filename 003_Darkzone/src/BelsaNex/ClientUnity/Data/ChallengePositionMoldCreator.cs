/*
 * Passes "challenge_position" to the MoldCreator base; Create returns a blank
 * ChallengePositionMold, GetMoldClassType names that type, and Convert casts a mold to
 * ChallengePositionMold, then to ChallengePosition.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengePositionMoldCreator : MoldCreator<ChallengePositionMold>
	{
		public ChallengePositionMoldCreator() : base ("challenge_position")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ChallengePosition)(ChallengePositionMold)mold; 
		}
		
		public override ChallengePositionMold Create()
		{
			return new ChallengePositionMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChallengePositionMold);
		}
	}
}
