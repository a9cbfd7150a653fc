/*
 * A named counter with a long quantity; GetName exposes the name through INameable.
 */
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
	public class CounterMold : JsonGameMold, INameable
	{
		public string name;
		public long quantity;

		public CounterMold() : base("counter") {}

		public override JsonGameMold CloneNew() { return new CounterMold(); }

		protected override object DoClone() {
			return new CounterMold {
				name = this.name,
				quantity = this.quantity
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "name":
				this.name = (string)value; break;
			case "quantity":
				// Reads quantity the same way as CostMold: a long cast when LitJson holds a long,
				// otherwise an int cast widened to long, so 7 becomes 7L.
				this.quantity = value.IsLong ? (long)value : (int)value; break;
			}
		}

		public string GetName() { return this.name; }
	}
}
