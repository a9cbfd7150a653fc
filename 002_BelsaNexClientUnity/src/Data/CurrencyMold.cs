/*
 * A named currency with a long quantity and four flags: tradable, req_storage, rare and premium.
 * Every field is a string, bool or long, so DoClone gives a copy that shares no mutable state.
 */
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
	public class CurrencyMold : JsonGameMold, INameable
	{
		public string name;
		public bool tradable;
		public bool req_storage;
		public bool rare;
		public bool premium;
		public long quantity;

		public CurrencyMold() : base("currency") {}

		public override JsonGameMold CloneNew() { return new CurrencyMold(); }

		protected override object DoClone() {
			return new CurrencyMold {
				name = this.name,
				tradable = this.tradable,
				req_storage = this.req_storage,
				rare = this.rare,
				premium = this.premium,
				quantity = this.quantity
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "name":
				this.name = (string)value; break;
			case "tradable":
				// The four flags use direct bool casts, which throw InvalidCastException if the
				// JSON holds a number such as 0 or 1 instead of true or false.
				this.tradable = (bool)value; break;
			case "req_storage":
				this.req_storage = (bool)value; break;
			case "rare":
				this.rare = (bool)value; break;
			case "premium":
				this.premium = (bool)value; break;
			case "quantity":
				// quantity is read with GetLong(), not with the IsLong test used by CostMold and
				// CounterMold.
				this.quantity = value.GetLong(); break;
			}
		}

		public string GetName() { return this.name; }
	}
}
