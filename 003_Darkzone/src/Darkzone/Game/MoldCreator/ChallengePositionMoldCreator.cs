/*
 * Registers "challenge_position" with the base MoldCreator; Create returns a new empty
 * ChallengePositionMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChallengePositionMoldCreator : MoldCreator<ChallengePositionMold>
    {
        public ChallengePositionMoldCreator() : base("challenge_position") { }
        public override ChallengePositionMold Create()
        {
            return new ChallengePositionMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChallengePositionMold);
        }
    }
}
