/*
 * Registers "mission" with the base MoldCreator; Create returns a new empty MissionMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class MissionMoldCreator : MoldCreator<MissionMold>
    {
        public MissionMoldCreator() : base("mission") { }
        public override MissionMold Create()
        {
            return new MissionMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(MissionMold);
        }
    }
}
