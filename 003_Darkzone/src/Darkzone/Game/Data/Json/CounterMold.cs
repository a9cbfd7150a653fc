/*
 * Holds a named counter quantity parsed from JSON, exposes its name through INameable, and builds
 * a Counter game object directly in Convert without an explicit cast operator.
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
    public class CounterMold : JsonGameMold, INameable
    {
        public string name;
        public long quantity;

        public CounterMold() : base("counter") {
        }

        public override JsonGameMold CloneNew() {
            return new CounterMold();
        }

        protected override object DoClone() {
            return new CounterMold() {
                name = name,
                quantity = quantity
            };
        }

        public override GameData Convert() {
            return new Counter(this);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "name":
					name = (string)value;
					break;
                case "quantity":
					// Accepts both int and long JSON numbers: 42 is read as int and widened, and
					// 9000000000 is read as long.
					quantity = value.IsLong ? (long)value : (int)value;
					break;
            }
        }

        /// <summary>
        /// Returns null when no "name" key was parsed.
        /// </summary>
        public string GetName() {
            return name;
        }
    }
}
