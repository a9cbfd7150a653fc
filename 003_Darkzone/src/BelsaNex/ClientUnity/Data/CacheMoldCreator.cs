/*
 * Passes "cache" to MoldCreator; Create returns a blank CacheMold, GetMoldClassType names that
 * type, and Convert casts a mold to CacheMold, then to Cache.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class CacheMoldCreator : MoldCreator<CacheMold>
	{
		public CacheMoldCreator() : base ("cache")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Cache)(CacheMold)mold; 
		}
		
		public override CacheMold Create()
		{
			return new CacheMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (CacheMold);
		}
	}
}
