/*
 * Holds the reward for a single tutorial step, parsed from the reward key with this object's
 * isMold flag. Other keys are ignored, and cloning shares the reward object.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TutorialStepMold : JsonGameMold {
		public RewardMold reward;


		#region constructor
		public TutorialStepMold() : base("tutorial_step") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TutorialStepMold();
		}

		protected override System.Object DoClone() {
			return new TutorialStepMold() {
				reward = reward,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "reward":
				reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
				break;
			}
		}
	}
}
