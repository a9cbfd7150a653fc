/*
 * Names a combat type; its only field, name, is parsed from the "name" key and returned by GetName
 * through INameable.
 */
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
	public class CombatTypeMold : JsonGameMold, INameable
	{
		public string name;

		public CombatTypeMold() : base("combat_type") {}

		public override JsonGameMold CloneNew() { return new CombatTypeMold(); }

		protected override object DoClone() {
			return new CombatTypeMold {
				name = this.name
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "name":
				// The direct string cast throws InvalidCastException if the JSON value is not a
				// string.
				this.name = (string)value; break;
			}
		}

		public string GetName() { return this.name; }
	}
}
