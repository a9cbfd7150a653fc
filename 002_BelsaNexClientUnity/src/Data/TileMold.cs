/*
 * Holds a tile's x and y coordinates and the realm age at which it activates, parsed from JSON.
 * Unknown keys are ignored.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TileMold : JsonGameMold {
		public int x = 0;
		public int y = 0;
		public int activate_at_realm_age = 0;


		#region constructor
		public TileMold() : base("tile") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TileMold();
		}

		protected override System.Object DoClone() {
			return new TileMold() {
				x = x,
				y = y,
				activate_at_realm_age = activate_at_realm_age,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "x":
				x = (int) value;
				break;
			case "y":
				y = (int) value;
				break;
			case "activate_at_realm_age":
				// Stays 0 when the key is absent, since the field's initial value is never
				// overwritten.
				activate_at_realm_age = value.GetInt(false);
				break;
			
			}
		}
	}
}
