/*
 * Holds a named stat with a float value, a float modifier and a lock flag, parsed from JSON,
 * exposed by name through INameable and converted into a Stat game object. TitleMold parses its
 * "stats" key into an array of these molds.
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
    public class StatMold : JsonGameMold, INameable
    {
        public string name;
        public float value;
        public float modifier;
        public bool lock_value;

        public StatMold() : base("stat") {
        }

        public override JsonGameMold CloneNew() {
            return new StatMold();
        }

        protected override object DoClone() {
            return new StatMold() {
                name = name,
                value = value,
                modifier = modifier,
                lock_value = lock_value
            };
        }

        public override GameData Convert() {
            return (Stat)this;
        }

        public static explicit operator Stat(StatMold statData) {
            if (statData == null) {
                return null;
            }
            return new Stat(statData);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "name":
					name = (string)value;
					break;
                case "value":
					// The field value is reached through this because the parameter of the same
					// name hides it.
					this.value = value.GetFloat();
					break;
                case "modifier":
					modifier = value.GetFloat();
					break;
                case "lock_value":
					// The bool cast throws for any JSON value that is not a boolean.
					lock_value = (bool)value;
					break;
            }
        }

        public string GetName() {
            return name;
        }
    }
}
