/*
 * Captures a contribution record of points, position data, timing and claim state, parsed from
 * JSON and converted into a ChallengeContrib game object. OnParseKey assigns only the fields whose
 * keys appear, so absent keys keep their initial values.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class ChallengeContribMold : JsonGameMold
    {
        public long points;
        public long position_points;
        public int core_level;
        public int point_source;
        public long challenge;
        public long owner;
        public long end_ts;
        public bool require_alliance;
        public int position;
        public long position_ts;
        public bool claimed_position;
        /// <summary>
        /// Starts at -1 rather than 0, so a JSON object without "claimed_tier" leaves -1 in place,
        /// while every other field falls back to 0 or false. For example, parsing {"points": 10}
        /// yields points 10 and claimed_tier -1.
        /// </summary>
        public int claimed_tier = -1;

        public ChallengeContribMold() : base("challenge_contrib") {
        }

        public override JsonGameMold CloneNew() {
            return new ChallengeContribMold();
        }

        /// <summary>
        /// Copies each of the twelve fields, including claimed_tier, so a clone keeps either -1 or
        /// the parsed tier.
        /// </summary>
        protected override object DoClone() {
            return new ChallengeContribMold() {
                points = points,
                position_points = position_points,
                core_level = core_level,
                point_source = point_source,
                challenge = challenge,
                owner = owner,
                end_ts = end_ts,
                require_alliance = require_alliance,
                position = position,
                position_ts = position_ts,
                claimed_position = claimed_position,
                claimed_tier = claimed_tier
            };
        }

        public override GameData Convert() {
            return (ChallengeContrib)this;
        }

        public static explicit operator ChallengeContrib(ChallengeContribMold mold) {
            if (mold == null) {
                return null;
            }
            return new ChallengeContrib(mold);
        }

        /// <summary>
        /// Unknown keys fall through the switch untouched, and a key seen twice ends with its last
        /// value.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "points":
					points = value.GetLong();
					break;
                case "position_points":
					position_points = value.GetLong();
					break;
                case "core_level":
					core_level = (int)value;
					break;
                case "point_source":
					point_source = (int)value;
					break;
                case "challenge":
					challenge = value.GetLong(false);
					break;
                case "owner":
					owner = value.GetLong(false);
					break;
                case "end_ts":
					end_ts = value.GetLong(false);
					break;
                case "require_alliance":
					// LitJson's explicit bool conversion throws when the stored value is not a
					// boolean, so a numeric 0 or 1 here fails the parse instead of mapping to
					// false or true.
					require_alliance = (bool)value;
					break;
                case "position":
					position = value.GetInt(false);
					break;
                case "position_ts":
					position_ts = value.GetLong(false);
					break;
                case "claimed_position":
					claimed_position = (bool)value;
					break;
                case "claimed_tier":
					claimed_tier = value.GetInt(false);
					break;
            }
        }
    }
}
