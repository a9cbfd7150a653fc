/*
 * Records one toplist entry: which toplist it belongs to, its value, its position and a timestamp,
 * all parsed from JSON.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class ToplistPositionMold : JsonGameMold {
		public int toplist = 0;
		public double value = 0;
		public int position = 0;
		public long timestamp;


		#region constructor
		public ToplistPositionMold() : base("toplist_position") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new ToplistPositionMold();
		}

		protected override System.Object DoClone() {
			return new ToplistPositionMold() {
				toplist = toplist,
				value = value,
				position = position,
				timestamp = timestamp,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "toplist":
				toplist = (int) value;
				break;
			case "value":
				// The this. prefix is needed because the parameter named value hides the field;
				// without it the assignment would write to the parameter and leave the field at 0.
				this.value = value.GetDouble();
				break;
			case "position":
				position = (int) value;
				break;
			case "timestamp":
				timestamp = value.GetLong();
				break;
			}
		}
	}
}
