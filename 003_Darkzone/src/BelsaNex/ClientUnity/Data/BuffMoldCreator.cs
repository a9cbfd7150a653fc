/*
 * Passes "buff" to MoldCreator; Create returns a blank BuffMold, GetMoldClassType names that type,
 * and Convert casts a mold to BuffMold, then to Buff.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class BuffMoldCreator : MoldCreator<BuffMold>
	{
		public BuffMoldCreator() : base ("buff")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Buff)(BuffMold)mold; 
		}
		
		public override BuffMold Create()
		{
			return new BuffMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (BuffMold);
		}
	}
}
