/*
 * Registers "drone_mission" with the base MoldCreator; Create returns a new empty DroneMissionMold
 * and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class DroneMissionMoldCreator : MoldCreator<DroneMissionMold>
    {
        public DroneMissionMoldCreator() : base("drone_mission") { }
        public override DroneMissionMold Create()
        {
            return new DroneMissionMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(DroneMissionMold);
        }
    }
}
