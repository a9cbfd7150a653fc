/*
 * Records which news reward has been claimed, by its long id in news_reward.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ClaimedNewsRewardMold : JsonGameMold
	{
		public long news_reward;

		public ClaimedNewsRewardMold() : base("claimed_news_reward") {}

		public override JsonGameMold CloneNew() { return new ClaimedNewsRewardMold(); }

		protected override object DoClone() {
			return new ClaimedNewsRewardMold {
				news_reward = this.news_reward
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			// With one field, a single if takes the place of a switch, and every other key is
			// ignored.
			if(key == "news_reward")
				this.news_reward = value.GetLong(false);
		}
	}
}
