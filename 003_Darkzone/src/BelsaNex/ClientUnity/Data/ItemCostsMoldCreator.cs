/*
 * Passes "item_costs" to the MoldCreator base; Create returns a blank ItemCostsMold,
 * GetMoldClassType names that type, and Convert casts a mold to ItemCostsMold, then to ItemCosts.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ItemCostsMoldCreator : MoldCreator<ItemCostsMold>
	{
		public ItemCostsMoldCreator() : base ("item_costs")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ItemCosts)(ItemCostsMold)mold; 
		}
		
		public override ItemCostsMold Create()
		{
			return new ItemCostsMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ItemCostsMold);
		}
	}
}
