/*
 * Passes "item_set_bonus" to the MoldCreator base; Create returns a blank ItemSetBonusMold,
 * GetMoldClassType names that type, and Convert casts a mold to ItemSetBonusMold, then to
 * ItemSetBonus.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ItemSetBonusMoldCreator : MoldCreator<ItemSetBonusMold>
	{
		public ItemSetBonusMoldCreator() : base ("item_set_bonus")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ItemSetBonus)(ItemSetBonusMold)mold; 
		}
		
		public override ItemSetBonusMold Create()
		{
			return new ItemSetBonusMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ItemSetBonusMold);
		}
	}
}
