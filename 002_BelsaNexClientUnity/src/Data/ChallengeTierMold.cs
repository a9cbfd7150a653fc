/*
 * Pairs a reward, parsed as a nested RewardMold, with an int points threshold, points_required.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeTierMold : JsonGameMold
	{
		public RewardMold reward;
		public int points_required;

		public ChallengeTierMold() : base("challenge_tier") {}

		public override JsonGameMold CloneNew() { return new ChallengeTierMold(); }

		protected override object DoClone() {
			return new ChallengeTierMold {
				reward = this.reward,
				points_required = this.points_required
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "reward":
				this.reward = value.ParseBaseObject<RewardMold>(moldManager, isMold); break;
			case "points_required":
				// The direct int cast throws InvalidCastException if LitJson holds the number as a
				// long, for example a value above int.MaxValue.
				this.points_required = (int)value; break;
			}
		}
	}
}
