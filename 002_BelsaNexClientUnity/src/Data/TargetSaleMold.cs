/*
 * Holds a target subtype and an active flag read from JSON. Keys other than these two are ignored,
 * and cloning copies both values.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TargetSaleMold : JsonGameMold {
		public string target_subtype;
		public bool active;


		#region constructor
		public TargetSaleMold() : base("target_sale") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TargetSaleMold();
		}

		protected override System.Object DoClone() {
			return new TargetSaleMold() {
				target_subtype = target_subtype,
				active = active,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "target_subtype":
				target_subtype = (string) value;
				break;
			case "active":
				active = (bool) value;
				break;
			}
		}
	}
}
