/*
 * Names a unit type and holds the target types it has a bonus against and a weakness to, plus an
 * npc_only flag, all parsed from JSON. GetName exposes the name through INameable.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class UnitTypeMold : JsonGameMold, INameable {
		public string name = null;
		/// <summary>
		/// The bonus and weakness arrays stay null when their keys are absent, so callers must
		/// check for null before iterating.
		/// </summary>
		public TargetUnitTypeMold[] bonus = null;
		public TargetUnitTypeMold[] weakness = null;
		public bool npc_only = false;


		#region constructor
		public UnitTypeMold() : base("unit_type") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new UnitTypeMold();
		}

		protected override System.Object DoClone() {
			return new UnitTypeMold() {
				name = name,
				bonus = bonus,
				weakness = weakness,
				npc_only = npc_only,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "name":
				name = (string) value;
				break;
			case "bonus":
				bonus = value.ParseBaseObjectArray<TargetUnitTypeMold>(moldManager, isMold);
				break;
			case "weakness":
				weakness = value.ParseBaseObjectArray<TargetUnitTypeMold>(moldManager, isMold);
				break;
			case "npc_only":
				npc_only = (bool) value;
				break;
			}
		}

		public string GetName() {
			return name;
		}
	}
}
