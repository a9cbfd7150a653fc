/*
 * Registers "drone" with the base MoldCreator; Create returns a new empty DroneMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class DroneMoldCreator : MoldCreator<DroneMold>
    {
        public DroneMoldCreator() : base("drone") { }
        public override DroneMold Create()
        {
            return new DroneMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(DroneMold);
        }
    }
}
