/*
 * Holds one key/value pair of strings parsed from JSON and converts it into a Data game object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class DataMold : JsonGameMold
    {
        public string key;
        public string value;

        public DataMold() : base("data") {
        }

        public override JsonGameMold CloneNew() {
            return new DataMold();
        }

        protected override object DoClone() {
            return new DataMold() {
                key = key,
                value = value
            };
        }

        public override GameData Convert() {
            return (Data)this;
        }

        public static explicit operator Data(DataMold mold) {
            if (mold == null) {
                return null;
            }
            return new Data(mold);
        }

        /// <summary>
        /// The parameters key and value shadow the fields of the same names, so the fields are set
        /// through this. Without it, key would be assigned to the parameter and the field would
        /// stay null.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "key":
					this.key = (string)value;
					break;
                case "value":
					this.value = (string)value;
					break;
            }
        }
    }
}
