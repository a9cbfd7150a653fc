using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "trial" key so TrialMold entries are turned into Trial game objects.
	/// </summary>
	public class TrialMoldCreator : MoldCreator<TrialMold>
	{
		public TrialMoldCreator() : base ("trial")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a TrialMold.
			return (Trial)(TrialMold)mold; 
		}
		
		public override TrialMold Create()
		{
			return new TrialMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (TrialMold);
		}
	}
}
