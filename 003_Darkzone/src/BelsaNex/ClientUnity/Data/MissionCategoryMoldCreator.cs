/*
 * Passes "mission_category" to the MoldCreator base; Create returns a blank MissionCategoryMold,
 * GetMoldClassType names that type, and Convert casts a mold to MissionCategoryMold, then to
 * MissionCategory.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class MissionCategoryMoldCreator : MoldCreator<MissionCategoryMold>
	{
		public MissionCategoryMoldCreator() : base ("mission_category")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (MissionCategory)(MissionCategoryMold)mold; 
		}
		
		public override MissionCategoryMold Create()
		{
			return new MissionCategoryMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (MissionCategoryMold);
		}
	}
}
