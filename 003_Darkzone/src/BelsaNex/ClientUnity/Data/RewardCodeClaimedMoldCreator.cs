using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "reward_code_claimed" key so RewardCodeClaimedMold entries are turned into RewardCodeClaimed game objects.
	/// </summary>
	public class RewardCodeClaimedMoldCreator : MoldCreator<RewardCodeClaimedMold>
	{
		public RewardCodeClaimedMoldCreator() : base ("reward_code_claimed")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a RewardCodeClaimedMold.
			return (RewardCodeClaimed)(RewardCodeClaimedMold)mold; 
		}
		
		public override RewardCodeClaimedMold Create()
		{
			return new RewardCodeClaimedMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (RewardCodeClaimedMold);
		}
	}
}
