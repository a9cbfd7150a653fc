/*
 * Passes "claimed_news_reward" to the MoldCreator base; Create returns a blank
 * ClaimedNewsRewardMold, GetMoldClassType names that type, and Convert casts a mold to
 * ClaimedNewsRewardMold, then to ClaimedNewsReward.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ClaimedNewsRewardMoldCreator : MoldCreator<ClaimedNewsRewardMold>
	{
		public ClaimedNewsRewardMoldCreator() : base ("claimed_news_reward")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ClaimedNewsReward)(ClaimedNewsRewardMold)mold; 
		}
		
		public override ClaimedNewsRewardMold Create()
		{
			return new ClaimedNewsRewardMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ClaimedNewsRewardMold);
		}
	}
}
