/*
 * Passes "friend" to MoldCreator; Create returns a blank FriendMold, GetMoldClassType names that
 * type, and Convert casts a mold to FriendMold, then to Friend.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class FriendMoldCreator : MoldCreator<FriendMold>
	{
		public FriendMoldCreator() : base ("friend")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Friend)(FriendMold)mold; 
		}
		
		public override FriendMold Create()
		{
			return new FriendMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (FriendMold);
		}
	}
}
