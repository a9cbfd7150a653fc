/*
 * Stores one string key and string value.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class DataMold : JsonGameMold
	{
		public string key;
		public string value;

		public DataMold() : base("data") {}

		public override JsonGameMold CloneNew() { return new DataMold(); }

		protected override object DoClone() {
			return new DataMold {
				key = this.key,
				value = this.value
			};
		}

		/// <summary>
		/// The key and value parameters are the JSON entry being parsed, not the fields of the same
		/// names. Both the "key" and "value" entries must be JSON strings, or the cast throws
		/// InvalidCastException.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "key":
				this.key = (string)value; break;
			case "value":
				this.value = (string)value; break;
			}
		}
	}
}
