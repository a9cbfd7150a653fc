/*
 * Tracks one trial: its name, its progress against a maximum, a source, claimed and reset flags,
 * and a reward object, all parsed from JSON. GetName exposes the name through INameable. Cloning
 * shares the reward object with the source.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TrialMold : JsonGameMold, INameable {
		public string name = null;
		public bool claimed = false;
		public int progress = 0;
		/// <summary>
		/// Progress and maximum are stored exactly as given; nothing here keeps progress within
		/// max_progress.
		/// </summary>
		public int max_progress = 0;
		public int source = 0;
		public bool reset_progress = false;
		public RewardMold reward = null;


		#region constructor
		public TrialMold() : base("trial") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TrialMold();
		}

		protected override System.Object DoClone() {
			return new TrialMold() {
				name = name,
				claimed = claimed,
				progress = progress,
				max_progress = max_progress,
				source = source,
				reset_progress = reset_progress,
				reward = reward,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "name":
				name = (string) value;
				break;
			case "claimed":
				claimed = (bool) value;
				break;
			case "progress":
				progress = (int) value;
				break;
			case "max_progress":
				max_progress = (int) value;
				break;
			case "source":
				source = (int) value;
				break;
			case "reset_progress":
				reset_progress = (bool) value;
				break;
			case "reward":
				// The reward is parsed with this object's isMold flag and stays null when the key
				// is absent.
				reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
				break;
			}
		}

		public string GetName() {
			return name;
		}
	}
}
