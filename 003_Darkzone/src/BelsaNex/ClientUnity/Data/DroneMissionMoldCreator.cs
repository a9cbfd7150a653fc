/*
 * Passes "drone_mission" to the MoldCreator base; Create returns a blank DroneMissionMold,
 * GetMoldClassType names that type, and Convert casts a mold to DroneMissionMold, then to
 * DroneMission.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class DroneMissionMoldCreator : MoldCreator<DroneMissionMold>
	{
		public DroneMissionMoldCreator() : base ("drone_mission")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (DroneMission)(DroneMissionMold)mold; 
		}

		public override DroneMissionMold Create()
		{
			return new DroneMissionMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (DroneMissionMold);
		}
	}
}
