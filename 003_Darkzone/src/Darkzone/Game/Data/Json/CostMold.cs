/*
 * Reads a cost as a target subtype and a quantity from JSON and converts it into a Cost game
 * object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class CostMold : JsonGameMold
    {
        public string target_subtype;
        public long quantity;

        public CostMold() : base("cost") {
        }

        public override JsonGameMold CloneNew() {
            return new CostMold();
        }

        protected override object DoClone() {
            return new CostMold() {
                target_subtype = target_subtype,
                quantity = quantity
            };
        }

        public override GameData Convert() {
            return (Cost)this;
        }

        public static explicit operator Cost(CostMold cost) {
            if (cost == null) {
                return null;
            }
            return new Cost(cost);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "target_subtype":
					target_subtype = (string)value;
					break;
                case "quantity":
                    // LitJson stores small integers as int and larger ones as long, and each cast
                    // accepts only its own kind, so IsLong picks the matching one. For example, 5
                    // is read as int and widened to 5L, while 5000000000 is read as long.
                    quantity = value.IsLong ? (long)value : (int)value;
					break;
            }
        }
    }
}
