/*
 * Passes "item_level" to the MoldCreator base; Create returns a blank ItemLevelMold,
 * GetMoldClassType names that type, and Convert casts a mold to ItemLevelMold, then to ItemLevel.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class ItemLevelMoldCreator : MoldCreator<ItemLevelMold>
	{
		public ItemLevelMoldCreator() : base ("item_level")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (ItemLevel)(ItemLevelMold)mold; 
		}
		
		public override ItemLevelMold Create()
		{
			return new ItemLevelMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ItemLevelMold);
		}
	}
}
