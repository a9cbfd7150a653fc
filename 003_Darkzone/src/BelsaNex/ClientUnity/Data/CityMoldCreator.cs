/*
 * Passes "city" to MoldCreator; Create returns a blank CityMold, GetMoldClassType names that type,
 * and Convert casts a mold to CityMold, then to City.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CityMoldCreator : MoldCreator<CityMold>
	{
		public CityMoldCreator() : base ("city")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (City)(CityMold)mold; 
		}
		
		public override CityMold Create()
		{
			return new CityMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CityMold);
		}
	}
}
