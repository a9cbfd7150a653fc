/*
 * Registers "challenge_tier" with the base MoldCreator; Create returns a new empty
 * ChallengeTierMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChallengeTierMoldCreator : MoldCreator<ChallengeTierMold>
    {
        public ChallengeTierMoldCreator() : base("challenge_tier") { }
        public override ChallengeTierMold Create()
        {
            return new ChallengeTierMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChallengeTierMold);
        }
    }
}
