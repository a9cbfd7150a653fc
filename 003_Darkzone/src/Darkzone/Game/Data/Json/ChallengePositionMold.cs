/*
 * Holds points, a position, a challenge id and a position timestamp, parsed from JSON and
 * converted into a ChallengePosition game object. Convert goes through the explicit cast, which
 * wraps only a non-null mold.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class ChallengePositionMold : JsonGameMold
    {
        public long points;
        public int position;
        public long challenge;
        public long position_ts;

        public ChallengePositionMold() : base("challenge_position") {
        }

        public override JsonGameMold CloneNew() {
            return new ChallengePositionMold();
        }

        protected override object DoClone() {
            return new ChallengePositionMold() {
                points = points,
                position = position,
                challenge = challenge,
                position_ts = position_ts
            };
        }

        public override GameData Convert() {
            return (ChallengePosition)this;
        }

        /// <summary>
        /// Casting a null mold gives null instead of throwing, so a caller can cast a possibly null
        /// mold without checking first.
        /// </summary>
        public static explicit operator ChallengePosition(ChallengePositionMold mold) {
            if (mold == null) {
                return null;
            }
            return new ChallengePosition(mold);
        }

        /// <summary>
        /// Keys outside these four are ignored, so extra JSON fields do not break parsing, and
        /// missing ones keep the default 0.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "points":
					points = value.GetLong();
					break;
                case "position":
					position = value.GetInt(false);
					break;
                case "challenge":
					challenge = value.GetLong(false);
					break;
                case "position_ts":
					position_ts = value.GetLong(false);
					break;
            }
        }
    }
}
