/*
 * Pairs a nested RewardMold with a points_required threshold, parsed from JSON and converted into
 * a ChallengeTier game object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class ChallengeTierMold : JsonGameMold
    {
        public RewardMold reward;
        public int points_required;

        public ChallengeTierMold() : base("challenge_tier") {
        }

        public override JsonGameMold CloneNew() {
            return new ChallengeTierMold();
        }

        /// <summary>
        /// The reward reference is shared with the clone, not deep-copied.
        /// </summary>
        protected override object DoClone() {
            return new ChallengeTierMold() {
                reward = reward,
                points_required = points_required
            };
        }

        public override GameData Convert() {
            return (ChallengeTier)this;
        }

        public static explicit operator ChallengeTier(ChallengeTierMold mold) {
            if (mold == null) {
                return null;
            }
            return new ChallengeTier(mold);
        }

        /// <summary>
        /// A missing "points_required" leaves 0, and a missing "reward" leaves the field null,
        /// which is handed to ChallengeTier along with the rest of the mold.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "reward":
					reward = value.ParseBaseObject<RewardMold>(isMold);
					break;
                case "points_required":
					// The plain int cast accepts only values LitJson stored as int.
					points_required = (int)value;
					break;
            }
        }
    }
}
