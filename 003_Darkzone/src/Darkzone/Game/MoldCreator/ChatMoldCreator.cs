/*
 * Registers "chat" with the base MoldCreator; Create returns a new empty ChatMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ChatMoldCreator : MoldCreator<ChatMold>
    {
        public ChatMoldCreator() : base("chat") { }
        public override ChatMold Create()
        {
            return new ChatMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ChatMold);
        }
    }
}
