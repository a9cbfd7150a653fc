using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "zone" key so ZoneMold entries are turned into Zone game objects.
	/// </summary>
	public class ZoneMoldCreator : MoldCreator<ZoneMold>
	{
		public ZoneMoldCreator() : base ("zone")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a ZoneMold.
			return (Zone)(ZoneMold)mold; 
		}
		
		public override ZoneMold Create()
		{
			return new ZoneMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ZoneMold);
		}
	}
}
