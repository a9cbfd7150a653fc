/*
 * Passes "blocked_player" to the MoldCreator base; Create returns a blank BlockedPlayerMold,
 * GetMoldClassType names that type, and Convert casts a mold to BlockedPlayerMold, then to
 * BlockedPlayer.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class BlockedPlayerMoldCreator : MoldCreator<BlockedPlayerMold>
	{
		public BlockedPlayerMoldCreator() : base ("blocked_player")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (BlockedPlayer)(BlockedPlayerMold)mold; 
		}
		
		public override BlockedPlayerMold Create()
		{
			return new BlockedPlayerMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (BlockedPlayerMold);
		}
	}
}
