/*
 * Passes "carrier_level" to the MoldCreator base; Create returns a blank CarrierLevelMold,
 * GetMoldClassType names that type, and Convert casts a mold to CarrierLevelMold, then to
 * CarrierLevel.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CarrierLevelMoldCreator : MoldCreator<CarrierLevelMold>
	{
		public CarrierLevelMoldCreator() : base ("carrier_level")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (CarrierLevel)(CarrierLevelMold)mold; 
		}
		
		public override CarrierLevelMold Create()
		{
			return new CarrierLevelMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CarrierLevelMold);
		}
	}
}
