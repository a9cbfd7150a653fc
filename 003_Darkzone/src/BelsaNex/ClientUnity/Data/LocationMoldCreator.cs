/*
 * Passes "location" to the MoldCreator base; Create returns a blank LocationMold, GetMoldClassType
 * names that type, and Convert casts a mold to LocationMold, then to Location.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class LocationMoldCreator : MoldCreator<LocationMold>
	{
		public LocationMoldCreator() : base ("location")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Location)(LocationMold)mold; 
		}
		
		public override LocationMold Create()
		{
			return new LocationMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (LocationMold);
		}
	}
}
