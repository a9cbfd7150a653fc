/*
 * Registers "conversation" with the base MoldCreator; Create returns a new empty ConversationMold
 * and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class ConversationMoldCreator : MoldCreator<ConversationMold>
    {
        public ConversationMoldCreator() : base("conversation") { }
        public override ConversationMold Create()
        {
            return new ConversationMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ConversationMold);
        }
    }
}
