/*
 * Passes "challenge_position_bonus" to the MoldCreator base; Create returns a blank
 * ChallengePositionBonusMold, GetMoldClassType names that type, and Convert casts a mold to
 * ChallengePositionBonusMold, then to ChallengePositionBonus, failing on any other mold type.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengePositionBonusMoldCreator : MoldCreator<ChallengePositionBonusMold>
	{
		public ChallengePositionBonusMoldCreator() : base ("challenge_position_bonus")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ChallengePositionBonus)(ChallengePositionBonusMold)mold; 
		}
		
		public override ChallengePositionBonusMold Create()
		{
			return new ChallengePositionBonusMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChallengePositionBonusMold);
		}
	}
}
