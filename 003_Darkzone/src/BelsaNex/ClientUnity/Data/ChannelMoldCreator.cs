/*
 * Passes "channel" to the MoldCreator base; Create returns a blank ChannelMold, GetMoldClassType
 * names that type, and Convert casts a mold to ChannelMold, then to Channel.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ChannelMoldCreator : MoldCreator<ChannelMold>
	{
		public ChannelMoldCreator() : base ("channel")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Channel)(ChannelMold)mold; 
		}
		
		public override ChannelMold Create()
		{
			return new ChannelMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ChannelMold);
		}
	}
}
