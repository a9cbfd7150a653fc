/*
 * Registers "challenge" with the base MoldCreator; Create returns a new empty ChallengeMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChallengeMoldCreator : MoldCreator<ChallengeMold>
    {
        public ChallengeMoldCreator() : base("challenge") { }
        public override ChallengeMold Create()
        {
            return new ChallengeMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChallengeMold);
        }
    }
}
