using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "tile" key; tiles have no game object and stay molds inside the realm.
	/// </summary>
	public class TileMoldCreator : MoldCreator<TileMold>
	{
		public TileMoldCreator() : base ("tile")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return null;
		}
		
		public override TileMold Create()
		{
			return new TileMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (TileMold);
		}
	}
}
