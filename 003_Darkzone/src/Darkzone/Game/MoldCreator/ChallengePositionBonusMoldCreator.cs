/*
 * Registers "challenge_position_bonus" with the base MoldCreator; Create returns a new empty
 * ChallengePositionBonusMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChallengePositionBonusMoldCreator : MoldCreator<ChallengePositionBonusMold>
    {
        public ChallengePositionBonusMoldCreator() : base("challenge_position_bonus") { }
        public override ChallengePositionBonusMold Create()
        {
            return new ChallengePositionBonusMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChallengePositionBonusMold);
        }
    }
}
