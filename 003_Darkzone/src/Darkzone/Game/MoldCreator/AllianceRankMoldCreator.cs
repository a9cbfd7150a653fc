/*
 * Registers "alliance_rank" with the base MoldCreator; Create returns a new empty AllianceRankMold
 * and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class AllianceRankMoldCreator : MoldCreator<AllianceRankMold>
    {
        public AllianceRankMoldCreator() : base("alliance_rank") { }
        public override AllianceRankMold Create()
        {
            return new AllianceRankMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(AllianceRankMold);
        }
    }
}
