/*
 * Passes "hero" to MoldCreator; Create returns a blank HeroMold, GetMoldClassType names that type,
 * and Convert casts a mold to HeroMold, then to Hero.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class HeroMoldCreator : MoldCreator<HeroMold>
	{
		public HeroMoldCreator() : base ("hero")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (Hero)(HeroMold)mold; 
		}
		
		public override HeroMold Create()
		{
			return new HeroMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (HeroMold);
		}
	}
}
