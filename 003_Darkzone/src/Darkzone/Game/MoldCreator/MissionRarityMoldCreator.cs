/*
 * Registers "mission_rarity" with the base MoldCreator; Create returns a new empty
 * MissionRarityMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class MissionRarityMoldCreator : MoldCreator<MissionRarityMold>
    {
        public MissionRarityMoldCreator() : base("mission_rarity") { }
        public override MissionRarityMold Create()
        {
            return new MissionRarityMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(MissionRarityMold);
        }
    }
}
