/*
 * Registers "device" with the base MoldCreator; Create returns a new empty DeviceMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class DeviceMoldCreator : MoldCreator<DeviceMold>
    {
        public DeviceMoldCreator() : base("device") { }
        public override DeviceMold Create()
        {
            return new DeviceMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(DeviceMold);
        }
    }
}
