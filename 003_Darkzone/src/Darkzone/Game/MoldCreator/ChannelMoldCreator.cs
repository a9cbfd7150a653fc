/*
 * Registers "channel" with the base MoldCreator; Create returns a new empty ChannelMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChannelMoldCreator : MoldCreator<ChannelMold>
    {
        public ChannelMoldCreator() : base("channel") { }
        public override ChannelMold Create()
        {
            return new ChannelMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChannelMold);
        }
    }
}
