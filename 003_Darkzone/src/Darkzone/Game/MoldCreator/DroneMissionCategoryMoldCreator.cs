/*
 * Registers "drone_mission_category" with the base MoldCreator; Create returns a new empty
 * DroneMissionCategoryMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class DroneMissionCategoryMoldCreator : MoldCreator<DroneMissionCategoryMold>
    {
        public DroneMissionCategoryMoldCreator() : base("drone_mission_category") { }
        public override DroneMissionCategoryMold Create()
        {
            return new DroneMissionCategoryMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(DroneMissionCategoryMold);
        }
    }
}
