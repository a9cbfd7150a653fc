/*
 * Turns a ResourceRewardMold into game data by copying its type, subtype, active flag and chance,
 * and wrapping its reward mold in a LazyInstance of Reward.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public class ResourceReward : GameData
    {
        public ResourceReward(string type, string subtype) : base(type, subtype) { }

        public ResourceReward(ResourceRewardMold mold) : this(mold.type, mold.subtype){
            Reward = new LazyInstance<Reward, RewardMold>(mold.reward);
            Active = mold.active;
            Chance = mold.chance;
        }

        public LazyInstance<Reward, RewardMold> Reward { get; set; }

        public bool Active { get; set; }

        public float Chance { get; set; }
    }
}
