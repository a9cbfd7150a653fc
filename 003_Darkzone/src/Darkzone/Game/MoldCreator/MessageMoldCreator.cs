/*
 * Registers "message" with the base MoldCreator; Create returns a new empty MessageMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class MessageMoldCreator : MoldCreator<MessageMold>
    {
        public MessageMoldCreator() : base("message") { }
        public override MessageMold Create()
        {
            return new MessageMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(MessageMold);
        }
    }
}
