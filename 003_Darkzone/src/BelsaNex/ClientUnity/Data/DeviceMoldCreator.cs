/*
 * Passes "device" to the MoldCreator base; Create returns a blank DeviceMold, GetMoldClassType
 * names that type, and Convert casts a mold to DeviceMold, then to Device.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class DeviceMoldCreator : MoldCreator< DeviceMold>
	{
		public DeviceMoldCreator() : base ("device")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Device)(DeviceMold)mold; 
		}
		
		public override  DeviceMold Create()
		{
			return new  DeviceMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof ( DeviceMold);
		}
	}
}
