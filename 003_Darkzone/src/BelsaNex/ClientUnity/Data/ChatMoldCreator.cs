/*
 * Passes "chat" to MoldCreator; Create returns a blank ChatMold, GetMoldClassType names that type,
 * and Convert casts a mold to ChatMold, then to Chat.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChatMoldCreator : MoldCreator<ChatMold>
	{
		public ChatMoldCreator() : base ("chat")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Chat)(ChatMold)mold; 
		}
		
		public override ChatMold Create()
		{
			return new ChatMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChatMold);
		}
	}
}
