/*
 * Passes "conversation" to the MoldCreator base; Create returns a blank ConversationMold,
 * GetMoldClassType names that type, and Convert casts a mold to ConversationMold, then to
 * Conversation.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ConversationMoldCreator : MoldCreator<ConversationMold>
	{
		public ConversationMoldCreator() : base ("conversation")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Conversation)(ConversationMold)mold; 
		}
		
		public override ConversationMold Create()
		{
			return new ConversationMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ConversationMold);
		}
	}
}
