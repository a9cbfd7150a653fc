/*
 * Handles player challenges: the base constructor gets the key "_challenges" (with its leading
 * underscore), Create returns an empty PlayerChallengesMold, and Convert casts a mold through
 * PlayerChallengesMold to PlayerChallenges.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class PlayerChallengesMoldCreator : MoldCreator<PlayerChallengesMold>
    {
        public PlayerChallengesMoldCreator() : base("_challenges") { }
        public override PlayerChallengesMold Create() { return new PlayerChallengesMold(); }
        public override GameData Convert(JsonGameMold mold) { return (PlayerChallenges)(PlayerChallengesMold)mold; }
        public override Type GetMoldClassType() { return typeof(PlayerChallengesMold); }
    }
}
