using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	/// <summary>
	/// Registers the "target_sale" key so TargetSaleMold entries are turned into TargetSale game objects.
	/// </summary>
	public class TargetSaleMoldCreator : MoldCreator<TargetSaleMold>
	{
		public TargetSaleMoldCreator() : base ("target_sale")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			// The inner cast throws if the mold given is not a TargetSaleMold.
			return (TargetSale)(TargetSaleMold)mold; 
		}
		
		public override TargetSaleMold Create()
		{
			return new TargetSaleMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (TargetSaleMold);
		}
	}
}
