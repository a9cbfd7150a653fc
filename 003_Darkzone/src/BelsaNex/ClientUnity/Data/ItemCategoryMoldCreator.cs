/*
 * Passes "item_category" to the MoldCreator base; Create returns a blank ItemCategoryMold,
 * GetMoldClassType names that type, and Convert casts a mold to ItemCategoryMold, then to
 * ItemCategory.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ItemCategoryMoldCreator : MoldCreator<ItemCategoryMold>
	{
		public ItemCategoryMoldCreator() : base ("item_category")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ItemCategory)(ItemCategoryMold)mold; 
		}
		
		public override ItemCategoryMold Create()
		{
			return new ItemCategoryMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ItemCategoryMold);
		}
	}
}
