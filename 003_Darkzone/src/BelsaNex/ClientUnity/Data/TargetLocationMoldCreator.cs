using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "target_location" key so TargetLocationMold entries are turned into TargetLocation game objects.
	/// </summary>
	public class TargetLocationMoldCreator : MoldCreator<TargetLocationMold>
	{
		public TargetLocationMoldCreator() : base ("target_location")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a TargetLocationMold.
			return (TargetLocation)(TargetLocationMold)mold; 
		}
		
		public override TargetLocationMold Create()
		{
			return new TargetLocationMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (TargetLocationMold);
		}
	}
}
