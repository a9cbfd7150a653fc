/*
 * A cost of quantity units of whatever target_subtype names.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class CostMold : JsonGameMold
	{
		public string target_subtype;
		public long quantity;

		public CostMold() : base("cost") {}

		public override JsonGameMold CloneNew() { return new CostMold(); }

		protected override object DoClone() {
			return new CostMold {
				target_subtype = this.target_subtype,
				quantity = this.quantity
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "target_subtype":
				this.target_subtype = (string)value; break;
			case "quantity":
				// LitJson keeps an integer that fits in an int as int and a larger one as long, so
				// IsLong picks the matching cast. For example, 500 takes the int branch and widens
				// to 500L, while 5000000000 takes the long branch.
				this.quantity = value.IsLong ? (long)value : (int)value; break;
			}
		}
	}
}
