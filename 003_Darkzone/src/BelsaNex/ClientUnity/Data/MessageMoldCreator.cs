/*
 * Passes "message" to the MoldCreator base; Create returns a blank MessageMold, GetMoldClassType
 * names that type, and Convert casts a mold to MessageMold, then to Message.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class MessageMoldCreator : MoldCreator<MessageMold>
	{
		public MessageMoldCreator() : base ("message")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Message)(MessageMold)mold; 
		}
		
		public override MessageMold Create()
		{
			return new MessageMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (MessageMold);
		}
	}
}
