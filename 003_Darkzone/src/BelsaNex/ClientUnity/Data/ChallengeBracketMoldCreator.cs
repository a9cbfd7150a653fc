/*
 * Passes "challenge_bracket" to the MoldCreator base; Create returns a blank ChallengeBracketMold,
 * GetMoldClassType names that type, and Convert casts a mold to ChallengeBracketMold, then to
 * ChallengeBracket.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeBracketMoldCreator : MoldCreator<ChallengeBracketMold>
	{
		public ChallengeBracketMoldCreator() : base ("challenge_bracket")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ChallengeBracket)(ChallengeBracketMold)mold; 
		}
		
		public override ChallengeBracketMold Create()
		{
			return new ChallengeBracketMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChallengeBracketMold);
		}
	}
}
