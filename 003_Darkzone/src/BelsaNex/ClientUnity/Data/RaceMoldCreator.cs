using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "race" key so RaceMold entries are turned into Race game objects.
	/// </summary>
	public class RaceMoldCreator : MoldCreator<RaceMold>
	{
		public RaceMoldCreator() : base ("race")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a RaceMold.
			return (Race)(RaceMold)mold; 
		}
		
		public override RaceMold Create()
		{
			return new RaceMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (RaceMold);
		}
	}
}
