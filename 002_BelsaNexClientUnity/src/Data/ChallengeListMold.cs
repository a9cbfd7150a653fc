/*
 * Wraps a pvp flag and an array of challenges, each parsed into a ChallengeMold with the mold
 * manager and isMold flag that OnParseKey was given.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeListMold : JsonGameMold
	{
		public bool pvp;
		public ChallengeMold[] challenges;

		public ChallengeListMold() : base("challenge_list") {}

		public override JsonGameMold CloneNew() { return new ChallengeListMold(); }

		/// <summary>
		/// The challenges array is copied by reference, so the clone and the original share the
		/// same ChallengeMold elements.
		/// </summary>
		protected override object DoClone() {
			return new ChallengeListMold {
				pvp = this.pvp,
				challenges = this.challenges
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "pvp":
				this.pvp = (bool)value; break;
			case "challenges":
				this.challenges = value.ParseBaseObjectArray<ChallengeMold>(moldManager, isMold); break;
			}
		}
	}
}
