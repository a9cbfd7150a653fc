using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "purchasable_reward" key so PurchasableRewardMold entries are turned into PurchasableReward game objects.
	/// </summary>
	public class PurchasableRewardMoldCreator : MoldCreator<PurchasableRewardMold>
	{
		public PurchasableRewardMoldCreator() : base ("purchasable_reward")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a PurchasableRewardMold.
			return (PurchasableReward)(PurchasableRewardMold)mold; 
		}
		
		public override PurchasableRewardMold Create()
		{
			return new PurchasableRewardMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (PurchasableRewardMold);
		}
	}
}
