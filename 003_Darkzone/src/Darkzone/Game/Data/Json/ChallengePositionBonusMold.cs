/*
 * Pairs a nested RewardMold with a minimum and a maximum position, parsed from JSON and converted
 * into a ChallengePositionBonus game object. The nested reward is parsed with the parent's isMold
 * flag passed along.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class ChallengePositionBonusMold : JsonGameMold
    {
        public RewardMold reward;
        public int max_position;
        public int min_position;

        public ChallengePositionBonusMold() : base("challenge_position_bonus") {
        }

        public override JsonGameMold CloneNew() {
            return new ChallengePositionBonusMold();
        }

        /// <summary>
        /// The clone receives the same RewardMold reference, so the reward object is shared rather
        /// than copied.
        /// </summary>
        protected override object DoClone() {
            return new ChallengePositionBonusMold() {
                reward = reward,
                max_position = max_position,
                min_position = min_position
            };
        }

        public override GameData Convert() {
            return (ChallengePositionBonus)this;
        }

        public static explicit operator ChallengePositionBonus(ChallengePositionBonusMold mold) {
            if (mold == null) {
                return null;
            }
            return new ChallengePositionBonus(mold);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "reward":
					reward = value.ParseBaseObject<RewardMold>(isMold);
					break;
                case "max_position":
					// LitJson's int cast throws for a number it did not store as an int, so a
					// fractional value such as 3.5 fails here rather than being truncated.
					max_position = (int)value;
					break;
                case "min_position":
					min_position = (int)value;
					break;
            }
        }
    }
}
