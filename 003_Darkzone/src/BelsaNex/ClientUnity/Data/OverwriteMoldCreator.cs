using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "overwrite" key so OverwriteMold entries are turned into Overwrite game objects.
	/// </summary>
	public class OverwriteMoldCreator : MoldCreator<OverwriteMold>
	{
		public OverwriteMoldCreator() : base ("overwrite")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not an OverwriteMold.
			return (Overwrite)(OverwriteMold)mold; 
		}
		
		public override OverwriteMold Create()
		{
			return new OverwriteMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (OverwriteMold);
		}
	}
}
