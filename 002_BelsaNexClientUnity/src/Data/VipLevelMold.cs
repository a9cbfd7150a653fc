/*
 * Describes one VIP level: the points needed to reach it, its instant-finish seconds, a reward,
 * stats and mission categories, all parsed from JSON. Cloning copies the numbers and shares the
 * reward, the stats and the mission arrays with the source.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class VipLevelMold : JsonGameMold {
		public int points_required = 0;
		public int instant_finish_seconds = 0;
		public RewardMold reward = null;
		public StatMold[] stats = null;
		public MissionCategoryMold[] mission_generate = null;


		#region constructor
		public VipLevelMold() : base("vip_level") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new VipLevelMold();
		}

		protected override System.Object DoClone() {
			return new VipLevelMold() {
				points_required = points_required,
				instant_finish_seconds = instant_finish_seconds,
				reward = reward,
				stats = stats,
				mission_generate = mission_generate,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "points_required":
				// points_required and instant_finish_seconds use direct int casts, and LitJson
				// throws on such a cast when the JSON value is not an integer.
				points_required = (int) value;
				break;
			case "instant_finish_seconds":
				instant_finish_seconds = (int) value;
				break;
			case "reward":
				reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
				break;
			case "stats":
				stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
				break;
			case "mission_generate":
				mission_generate = value.ParseBaseObjectArray<MissionCategoryMold>(moldManager, isMold);
				break;
			}
		}
	}
}
