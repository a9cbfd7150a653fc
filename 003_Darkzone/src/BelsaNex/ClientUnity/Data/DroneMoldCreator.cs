/*
 * Passes "drone" to MoldCreator; Create returns a blank DroneMold, GetMoldClassType names that
 * type, and Convert casts a mold to DroneMold, then to Drone.
 */
using BelsaNex.ClientUnity.Data;
using System;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class DroneMoldCreator : MoldCreator<DroneMold>
	{
		public DroneMoldCreator() : base ("drone")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Drone)(DroneMold)mold; 
		}
		
		public override DroneMold Create()
		{
			return new DroneMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (DroneMold);
		}
	}
}
