/*
 * Passes "hero_level" to the MoldCreator base; Create returns a blank HeroLevelMold,
 * GetMoldClassType names that type, and Convert casts a mold to HeroLevelMold, then to HeroLevel.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class HeroLevelMoldCreator : MoldCreator<HeroLevelMold>
	{
		public HeroLevelMoldCreator() : base ("hero_level")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (HeroLevel)(HeroLevelMold)mold; 
		}
		
		public override HeroLevelMold Create()
		{
			return new HeroLevelMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (HeroLevelMold);
		}
	}
}
