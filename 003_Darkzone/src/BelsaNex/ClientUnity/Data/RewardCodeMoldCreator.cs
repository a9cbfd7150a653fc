using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "reward_code" key so RewardCodeMold entries are turned into RewardCode game objects.
	/// </summary>
	public class RewardCodeMoldCreator : MoldCreator<RewardCodeMold>
	{
		public RewardCodeMoldCreator() : base ("reward_code")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a RewardCodeMold.
			return (RewardCode)(RewardCodeMold)mold; 
		}
		
		public override RewardCodeMold Create()
		{
			return new RewardCodeMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (RewardCodeMold);
		}
	}
}
