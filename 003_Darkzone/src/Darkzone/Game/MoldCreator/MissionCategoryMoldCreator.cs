/*
 * Registers "mission_category" with the base MoldCreator; Create returns a new empty
 * MissionCategoryMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class MissionCategoryMoldCreator : MoldCreator<MissionCategoryMold>
    {
        public MissionCategoryMoldCreator() : base("mission_category") { }
        public override MissionCategoryMold Create()
        {
            return new MissionCategoryMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(MissionCategoryMold);
        }
    }
}
