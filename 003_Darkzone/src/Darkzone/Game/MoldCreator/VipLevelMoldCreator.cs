using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using System;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// The key passed to the base selects which server records this creator builds as VipLevelMold.
    /// </summary>
    public class VipLevelMoldCreator : MoldCreator<VipLevelMold>
    {
        public VipLevelMoldCreator() : base("vip_level") { }
        public override VipLevelMold Create() { return new VipLevelMold(); }
        public override Type GetMoldClassType() { return typeof(VipLevelMold); }
    }
}
