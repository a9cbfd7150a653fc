/*
 * Wraps a single target subtype string read from the target_subtype key and ignores all other
 * keys; UnitTypeMold keeps arrays of it for its bonus and weakness lists.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TargetUnitTypeMold : JsonGameMold {
		public string target_subtype;


		#region constructor
		public TargetUnitTypeMold() : base("target_unit_type") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TargetUnitTypeMold();
		}

		protected override System.Object DoClone() {
			return new TargetUnitTypeMold() {
				target_subtype = target_subtype,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "target_subtype":
				target_subtype = (string) value;
				break;
			}
		}
	}
}
