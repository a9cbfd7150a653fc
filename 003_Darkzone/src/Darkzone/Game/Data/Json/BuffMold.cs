/*
 * Parses a buff's value, modifier, source, duration and expiry timestamp from JSON and turns the
 * result into a Buff game object. Keys not listed in OnParseKey are ignored, and a repeated key
 * overwrites the earlier value.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class BuffMold : JsonGameMold
    {
        public long value;
        public float modifier;
        public int source;
        public int duration;
        public long expire_ts;

        public BuffMold() : base("buff") {
        }

        public override GameData Convert() {
            return (Buff)this;
        }

        /// <summary>
        /// A null mold maps to null; any other mold is wrapped in a new Buff, which is what Convert
        /// returns.
        /// </summary>
        public static explicit operator Buff(BuffMold buffData) {
            if (buffData == null) {
                return null;
            }
            return new Buff(buffData);
        }

        public override JsonGameMold CloneNew() {
            return new BuffMold();
        }

        protected override object DoClone() {
            return new BuffMold() {
                value = value,
                modifier = modifier,
                source = source,
                duration = duration,
                expire_ts = expire_ts
            };
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "value":
					// The parameter shadows the field named value, so the field must be reached
					// through this.
					this.value = value.GetLong();
					break;
                case "modifier":
					modifier = value.GetFloat();
					break;
                case "source":
					source = (int)value;
					break;
                case "duration":
					duration = (int)value;
					break;
                case "expire_ts":
					expire_ts = value.GetLong(false);
					break;
            }
        }
    }
}
