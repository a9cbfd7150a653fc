/*
 * Describes where a target spawns: a subtype, an amount, a chance and the zones to spawn in, read
 * from JSON. Cloning copies the scalar values and shares the spawn_zones array with the source.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TargetLocationMold : JsonGameMold {
		public string target_subtype;
		public int spawn_amount;
		public double spawn_chance;
		public ZoneMold[] spawn_zones;


		#region constructor
		public TargetLocationMold() : base("target_location") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TargetLocationMold();
		}

		protected override System.Object DoClone() {
			return new TargetLocationMold() {
				target_subtype = target_subtype,
				spawn_amount = spawn_amount,
				spawn_chance = spawn_chance,
				spawn_zones = spawn_zones,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "target_subtype":
				target_subtype = (string) value;
				break;
			case "spawn_amount":
				spawn_amount = (int) value;
				break;
			case "spawn_chance":
				spawn_chance = value.GetDouble();
				break;
			case "spawn_zones":
				// Each zone is parsed with the same isMold flag as this object, and an absent key
				// leaves the array null.
				spawn_zones = value.ParseBaseObjectArray<ZoneMold>(moldManager, isMold);
				break;
			}
		}
	}
}
