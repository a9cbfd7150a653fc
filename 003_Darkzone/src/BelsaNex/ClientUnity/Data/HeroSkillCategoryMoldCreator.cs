/*
 * Passes "hero_skill_category" to the MoldCreator base; Create returns a blank
 * HeroSkillCategoryMold, GetMoldClassType names that type, and Convert casts a mold to
 * HeroSkillCategoryMold, then to HeroSkillCategory.
 */
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

namespace BelsaNex.ClientUnity.Data
{
	public class HeroSkillCategoryMoldCreator : MoldCreator<HeroSkillCategoryMold>
	{
		public HeroSkillCategoryMoldCreator() : base ("hero_skill_category")
		{
		}
		public override GameData Convert (JsonGameMold mold)
		{
			return (HeroSkillCategory)(HeroSkillCategoryMold)mold; 
		}
		
		public override HeroSkillCategoryMold Create()
		{
			return new HeroSkillCategoryMold ();
		}
		
		public override Type GetMoldClassType ()
		{
			return typeof (HeroSkillCategoryMold);
		}
	}
}
