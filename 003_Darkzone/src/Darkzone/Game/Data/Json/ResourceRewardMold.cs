/*
 * Holds a reward wrapped in LazyMold, an active flag and a float chance, parsed from JSON and
 * converted into a ResourceReward game object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class ResourceRewardMold : JsonGameMold
    {
        public LazyMold<RewardMold> reward;
        public bool active;
        public float chance;

        public ResourceRewardMold() : base("resource_reward") {
        }

        public override JsonGameMold CloneNew() {
            return new ResourceRewardMold();
        }

        protected override object DoClone() {
            // The LazyMold wrapper is assigned by reference, so the clone and the original share
            // one wrapper.
            return new ResourceRewardMold() {
                reward = reward,
                active = active,
                chance = chance
            };
        }

        public override GameData Convert() {
            return (ResourceReward)this;
        }

        public static explicit operator ResourceReward(ResourceRewardMold mold) {
            if (mold == null) {
                return null;
            }
            return new ResourceReward(mold);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "reward":
					// Unlike the reward fields of the other molds here, this value goes through
					// LazyMold<RewardMold>.Parse with the isMold flag rather than through
					// ParseBaseObject.
					reward = LazyMold<RewardMold>.Parse(value, isMold);
					break;
                case "active":
					active = (bool)value;
					break;
                case "chance":
					chance = value.GetFloat();
					break;
            }
        }
    }
}
