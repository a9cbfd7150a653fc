/*
 * Handles resource rewards: the base constructor gets the key "resource_reward", Create returns an
 * empty ResourceRewardMold, and Convert casts a mold through ResourceRewardMold to ResourceReward
 * as game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class ResourceRewardMoldCreator : MoldCreator<ResourceRewardMold>
    {
        public ResourceRewardMoldCreator() : base("resource_reward") { }
        public override ResourceRewardMold Create() { return new ResourceRewardMold(); }
        public override GameData Convert(JsonGameMold mold) { return (ResourceReward)(ResourceRewardMold)mold; }
        public override Type GetMoldClassType() { return typeof(ResourceRewardMold); }
    }
}
