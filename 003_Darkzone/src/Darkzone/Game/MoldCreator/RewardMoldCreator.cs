/*
 * Supplies the MoldCreator base with reward handling: the base constructor gets the key "reward",
 * Create returns an empty RewardMold, and Convert casts a mold through RewardMold to Reward.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class RewardMoldCreator : MoldCreator<RewardMold>
    {
        public RewardMoldCreator() : base("reward") { }
        public override RewardMold Create() { return new RewardMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Reward)(RewardMold)mold; }
        public override Type GetMoldClassType() { return typeof(RewardMold); }
    }
}
