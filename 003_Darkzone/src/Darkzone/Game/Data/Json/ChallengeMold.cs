/*
 * Describes a challenge with an id, name, realm, start and end timestamps, two flags, a point
 * source, and nested arrays of brackets, position bonuses and purchases, all parsed from JSON and
 * converted into a Challenge game object. The nested arrays are parsed by a JsonData extension
 * that receives the parent's isMold flag.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class ChallengeMold : JsonGameMold
    {
        public long uid;
        public string name;
        public long realm;
        public long start_ts;
        public long end_ts;
        public bool processed;
        public bool require_alliance;
        public int point_source;
        public ChallengeBracketMold[] brackets;
        public ChallengePositionBonusMold[] position_bonuses;
        public PurchaseMold[] purchases;

        public ChallengeMold() : base("challenge") {
        }

        public override JsonGameMold CloneNew() {
            return new ChallengeMold();
        }

        /// <summary>
        /// Scalars are copied. The three arrays are assigned by reference, so a clone shares its
        /// bracket, bonus and purchase entries with the source, and a change to an element through
        /// one shows in the other.
        /// </summary>
        protected override object DoClone() {
            return new ChallengeMold() {
                uid = uid,
                name = name,
                realm = realm,
                start_ts = start_ts,
                end_ts = end_ts,
                processed = processed,
                require_alliance = require_alliance,
                point_source = point_source,
                brackets = brackets,
                position_bonuses = position_bonuses,
                purchases = purchases
            };
        }

        public override GameData Convert() {
            return (Challenge)this;
        }

        public static explicit operator Challenge(ChallengeMold mold) {
            if (mold == null) {
                return null;
            }
            return new Challenge(mold);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "uid":
					// uid is read with GetLong's default argument, while realm and the timestamps
					// below pass false.
					uid = value.GetLong();
					break;
                case "name":
					// A challenge without a "name" key keeps a null name, since only matching keys
					// assign.
					name = (string)value;
					break;
                case "realm":
					realm = value.GetLong(false);
					break;
                case "start_ts":
					start_ts = value.GetLong(false);
					break;
                case "end_ts":
					end_ts = value.GetLong(false);
					break;
                case "processed":
					processed = (bool)value;
					break;
                case "require_alliance":
					require_alliance = (bool)value;
					break;
                case "point_source":
					point_source = (int)value;
					break;
                case "brackets":
					brackets = value.ParseBaseObjectArray(brackets, isMold);
					break;
                case "position_bonuses":
					position_bonuses = value.ParseBaseObjectArray(position_bonuses, isMold);
					break;
                case "purchases":
					purchases = value.ParseBaseObjectArray(purchases, isMold);
					break;
            }
        }
    }
}
