/*
 * Registers "challenge_contrib" with the base MoldCreator; Create returns a new empty
 * ChallengeContribMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChallengeContribMoldCreator : MoldCreator<ChallengeContribMold>
    {
        public ChallengeContribMoldCreator() : base("challenge_contrib") { }
        public override ChallengeContribMold Create()
        {
            return new ChallengeContribMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChallengeContribMold);
        }
    }
}
