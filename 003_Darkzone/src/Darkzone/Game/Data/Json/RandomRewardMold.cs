/*
 * Pairs a nested reward with a float chance and a minimum and maximum quantity, parsed from JSON
 * and converted into a RandomReward game object. DroneMissionMold holds an array of these for each
 * tier.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class RandomRewardMold : JsonGameMold
    {
        public RewardMold reward;
        public float chance;
        public int min_quantity;
        public int max_quantity;

        public RandomRewardMold() : base("random_reward") {
        }

        public override JsonGameMold CloneNew() {
            return new RandomRewardMold();
        }

        protected override object DoClone() {
            return new RandomRewardMold() {
                reward = reward,
                chance = chance,
                min_quantity = min_quantity,
                max_quantity = max_quantity
            };
        }

        public override GameData Convert() {
            return (RandomReward)this;
        }

        public static explicit operator RandomReward(RandomRewardMold mold) {
            if (mold == null) {
                return null;
            }
            return new RandomReward(mold);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "reward":
					// The nested object is parsed as a RewardMold, passing on this mold's isMold
					// flag.
					reward = value.ParseBaseObject<RewardMold>(isMold);
					break;
                case "chance":
					chance = value.GetFloat();
					break;
                case "min_quantity":
					// Both bounds are stored exactly as read, with no ordering applied between
					// them, so values such as 5 and 2 are kept as given.
					min_quantity = (int)value;
					break;
                case "max_quantity":
					max_quantity = (int)value;
					break;
            }
        }
    }
}
