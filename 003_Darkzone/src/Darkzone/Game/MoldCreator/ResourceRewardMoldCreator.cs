using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator turns into
    /// ResourceRewardMold.
    /// </summary>
    public class ResourceRewardMoldCreator : MoldCreator<ResourceRewardMold>
    {
        public ResourceRewardMoldCreator() : base("resource_reward") { }
        public override ResourceRewardMold Create() { return new ResourceRewardMold(); }
        public override Type GetMoldClassType() { return typeof(ResourceRewardMold); }
    }
}
