/*
 * Passes "item_set" to the MoldCreator base; Create returns a blank ItemSetMold, GetMoldClassType
 * names that type, and Convert casts a mold to ItemSetMold, then to ItemSet.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ItemSetMoldCreator : MoldCreator<ItemSetMold>
	{
		public ItemSetMoldCreator() : base ("item_set")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ItemSet)(ItemSetMold)mold; 
		}
		
		public override ItemSetMold Create()
		{
			return new ItemSetMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ItemSetMold);
		}
	}
}
