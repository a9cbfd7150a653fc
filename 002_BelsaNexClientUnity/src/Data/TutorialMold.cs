/*
 * Holds the current tutorial step number and the array of step definitions parsed from JSON.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TutorialMold : JsonGameMold {
		public int step = 0;
		public TutorialStepMold[] steps = null;


		#region constructor
		public TutorialMold() : base("tutorial") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TutorialMold();
		}

		protected override System.Object DoClone() {
			return new TutorialMold() {
				step = step,
				steps = steps,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "step":
				// The step number is stored as read and is not checked against the length of
				// steps.
				step = (int) value;
				break;
			case "steps":
				steps = value.ParseBaseObjectArray<TutorialStepMold>(moldManager, isMold);
				break;
			}
		}
	}
}
