/*
 * Passes "carrier" to the MoldCreator base; Create returns a blank CarrierMold, GetMoldClassType
 * names that type, and Convert casts a mold to CarrierMold, then to Carrier.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CarrierMoldCreator : MoldCreator<CarrierMold>
	{
		public CarrierMoldCreator() : base ("carrier")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Carrier)(CarrierMold)mold; 
		}
		
		public override CarrierMold Create()
		{
			return new CarrierMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CarrierMold);
		}
	}
}
