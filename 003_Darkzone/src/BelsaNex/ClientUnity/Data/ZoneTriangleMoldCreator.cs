using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "zone_triangle" key so ZoneTriangleMold entries are turned into ZoneTriangle game objects.
	/// </summary>
	public class ZoneTriangleMoldCreator : MoldCreator<ZoneTriangleMold>
	{
		public ZoneTriangleMoldCreator() : base ("zone_triangle")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a ZoneTriangleMold.
			return (ZoneTriangle)(ZoneTriangleMold)mold; 
		}
		
		public override ZoneTriangleMold Create()
		{
			return new ZoneTriangleMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (ZoneTriangleMold);
		}
	}
}
