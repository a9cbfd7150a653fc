/*
 * Passes "hero_skill" to the MoldCreator base; Create returns a blank HeroSkillMold,
 * GetMoldClassType names that type, and Convert casts a mold to HeroSkillMold, then to HeroSkill.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class HeroSkillMoldCreator : MoldCreator<HeroSkillMold>
	{
		public HeroSkillMoldCreator() : base ("hero_skill")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (HeroSkill)(HeroSkillMold)mold; 
		}
		
		public override HeroSkillMold Create()
		{
			return new HeroSkillMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (HeroSkillMold);
		}
	}
}
