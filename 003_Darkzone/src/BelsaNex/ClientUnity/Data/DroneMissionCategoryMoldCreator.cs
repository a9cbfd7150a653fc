/*
 * Passes "drone_mission_category" to the MoldCreator base; Create returns a blank
 * DroneMissionCategoryMold, GetMoldClassType names that type, and Convert casts a mold to
 * DroneMissionCategoryMold, then to DroneMissionCategory.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class DroneMissionCategoryMoldCreator : MoldCreator<DroneMissionCategoryMold>
	{
		public DroneMissionCategoryMoldCreator() : base ("drone_mission_category")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (DroneMissionCategory)(DroneMissionCategoryMold)mold; 
		}
		
		public override DroneMissionCategoryMold Create()
		{
			return new DroneMissionCategoryMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (DroneMissionCategoryMold);
		}
	}
}
