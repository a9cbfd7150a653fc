/*
 * Registers "challenge_bracket" with the base MoldCreator; Create returns a new empty
 * ChallengeBracketMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChallengeBracketMoldCreator : MoldCreator<ChallengeBracketMold>
    {
        public ChallengeBracketMoldCreator() : base("challenge_bracket") { }
        public override ChallengeBracketMold Create()
        {
            return new ChallengeBracketMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChallengeBracketMold);
        }
    }
}
