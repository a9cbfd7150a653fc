/*
 * Handles VIP levels: the base constructor gets the key "vip_level", Create returns an empty
 * VipLevelMold, and Convert casts a mold through VipLevelMold to VipLevel as game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class VipLevelMoldCreator : MoldCreator<VipLevelMold>
    {
        public VipLevelMoldCreator() : base("vip_level") { }
        public override VipLevelMold Create() { return new VipLevelMold(); }
        public override GameData Convert(JsonGameMold mold) { return (VipLevel)(VipLevelMold)mold; }
        public override Type GetMoldClassType() { return typeof(VipLevelMold); }
    }
}
