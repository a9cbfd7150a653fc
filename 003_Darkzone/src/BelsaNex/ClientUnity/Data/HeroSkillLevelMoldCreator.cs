/*
 * Passes "hero_skill_level" to the MoldCreator base; Create returns a blank HeroSkillLevelMold,
 * GetMoldClassType names that type, and Convert casts a mold to HeroSkillLevelMold, then to
 * HeroSkillLevel.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class HeroSkillLevelMoldCreator : MoldCreator<HeroSkillLevelMold>
	{
		public HeroSkillLevelMoldCreator() : base ("hero_skill_level")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (HeroSkillLevel)(HeroSkillLevelMold)mold; 
		}
		
		public override HeroSkillLevelMold Create()
		{
			return new HeroSkillLevelMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (HeroSkillLevelMold);
		}
	}
}
