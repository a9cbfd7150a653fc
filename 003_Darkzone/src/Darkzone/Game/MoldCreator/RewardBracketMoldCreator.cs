/*
 * Handles reward brackets: the base constructor gets the key "reward_bracket", Create returns an
 * empty RewardBracketMold, and Convert casts a mold through RewardBracketMold to RewardBracket as
 * game data.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class RewardBracketMoldCreator : MoldCreator<RewardBracketMold>
    {
        public RewardBracketMoldCreator() : base("reward_bracket") { }
        public override RewardBracketMold Create() { return new RewardBracketMold(); }
        public override GameData Convert(JsonGameMold mold) { return (RewardBracket)(RewardBracketMold)mold; }
        public override Type GetMoldClassType() { return typeof(RewardBracketMold); }
    }
}
