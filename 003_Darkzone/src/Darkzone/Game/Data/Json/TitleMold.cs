/*
 * Holds a title's name, a granted_by id, a grant timestamp and an array of StatMold entries,
 * parsed from JSON and converted into a Title game object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class TitleMold : JsonGameMold
    {
        public string name;
        public long granted_by;
        public long granted_ts;
        public StatMold[] stats;

        public TitleMold() : base("title") {
        }

        public override JsonGameMold CloneNew() {
            return new TitleMold();
        }

        protected override object DoClone() {
            // The stats array is assigned by reference, so the clone shares its StatMold entries.
            return new TitleMold() {
                name = name,
                granted_by = granted_by,
                granted_ts = granted_ts,
                stats = stats
            };
        }

        public override GameData Convert() {
            return (Title)this;
        }

        public static explicit operator Title(TitleMold mold) {
            if (mold == null) {
                return null;
            }
            return new Title(mold);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "name":
					name = (string)value;
					break;
                case "granted_by":
					// Both granted_by and granted_ts pass false to GetLong.
					granted_by = value.GetLong(false);
					break;
                case "granted_ts":
					granted_ts = value.GetLong(false);
					break;
                case "stats":
					// Each element is parsed into the StatMold array with this mold's isMold flag.
					// A missing "stats" key leaves the field null.
					stats = value.ParseBaseObjectArray(stats, isMold);
					break;
            }
        }
    }
}
