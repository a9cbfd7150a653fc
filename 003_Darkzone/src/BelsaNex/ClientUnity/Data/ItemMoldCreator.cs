/*
 * Passes "item" to MoldCreator; Create returns a blank ItemMold, GetMoldClassType names that type,
 * and Convert casts a mold to ItemMold, then to Item.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ItemMoldCreator : MoldCreator<ItemMold>
	{
		public ItemMoldCreator() : base ("item")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Item)(ItemMold)mold; 
		}
		
		public override ItemMold Create()
		{
			return new ItemMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ItemMold);
		}
	}
}
