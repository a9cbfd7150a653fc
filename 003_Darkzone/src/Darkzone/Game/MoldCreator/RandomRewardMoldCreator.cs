/*
 * Handles random rewards: the base constructor gets the key "random_reward", Create returns an
 * empty RandomRewardMold, and Convert casts a mold through RandomRewardMold to RandomReward as
 * game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class RandomRewardMoldCreator : MoldCreator<RandomRewardMold>
    {
        public RandomRewardMoldCreator() : base("random_reward") { }
        public override RandomRewardMold Create() { return new RandomRewardMold(); }
        public override GameData Convert(JsonGameMold mold) { return (RandomReward)(RandomRewardMold)mold; }
        public override Type GetMoldClassType() { return typeof(RandomRewardMold); }
    }
}
