using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "news_reward" key so NewsRewardMold entries are turned into NewsReward game objects.
	/// </summary>
	public class NewsRewardMoldCreator : MoldCreator<NewsRewardMold>
	{
		public NewsRewardMoldCreator() : base ("news_reward")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a NewsRewardMold.
			return (NewsReward)(NewsRewardMold)mold; 
		}
		
		public override NewsRewardMold Create()
		{
			return new NewsRewardMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (NewsRewardMold);
		}
	}
}
