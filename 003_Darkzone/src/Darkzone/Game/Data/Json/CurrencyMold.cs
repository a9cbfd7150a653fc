/*
 * Parses a currency entry with its name, four flags and a quantity, exposes the name through
 * INameable, and converts it into a Currency game object through the explicit cast operator.
 * RewardMold embeds arrays of these molds.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class CurrencyMold : JsonGameMold, INameable
    {
        public string name;
        public bool tradable;
        public bool req_storage;
        public bool rare;
        public bool premium;
        public long quantity;

        public CurrencyMold() : base("currency") {
        }

        public override JsonGameMold CloneNew() {
            return new CurrencyMold();
        }

        /// <summary>
        /// All six fields are copied. Because they are strings, bools and a long, the clone shares
        /// no mutable state with the original.
        /// </summary>
        protected override object DoClone() {
            return new CurrencyMold() {
                name = name,
                tradable = tradable,
                req_storage = req_storage,
                rare = rare,
                premium = premium,
                quantity = quantity
            };
        }

        public override GameData Convert() {
            return (Currency)this;
        }

        public static explicit operator Currency(CurrencyMold currencyData) {
            if (currencyData == null) {
                return null;
            }
            return new Currency(currencyData);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "name":
					name = (string)value;
					break;
                // Each flag goes through LitJson's bool conversion, which throws for any JSON
                // value that is not a boolean, so a 0 or 1 fails instead of meaning false or true.
                case "tradable":
					tradable = (bool)value;
					break;
                case "req_storage":
					req_storage = (bool)value;
					break;
                case "rare":
					rare = (bool)value;
					break;
                case "premium":
					premium = (bool)value;
					break;
                case "quantity":
					quantity = value.GetLong();
					break;
            }
        }

        public string GetName() {
            return name;
        }
    }
}
