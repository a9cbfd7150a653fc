/*
 * Pairs a reward with a range of positions bounded by min_position and max_position. The reward is
 * parsed as a nested RewardMold through the mold manager.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengePositionBonusMold : JsonGameMold
	{
		public RewardMold reward;
		public int max_position;
		public int min_position;

		public ChallengePositionBonusMold() : base("challenge_position_bonus") {}

		public override JsonGameMold CloneNew() { return new ChallengePositionBonusMold(); }

		/// <summary>
		/// The reward field is assigned as it stands, without cloning the nested mold.
		/// </summary>
		protected override object DoClone() {
			return new ChallengePositionBonusMold {
				reward = this.reward,
				max_position = this.max_position,
				min_position = this.min_position
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "reward":
				this.reward = value.ParseBaseObject<RewardMold>(moldManager, isMold); break;
			case "max_position":
				this.max_position = (int)value; break;
			case "min_position":
				this.min_position = (int)value; break;
			}
		}
	}
}
