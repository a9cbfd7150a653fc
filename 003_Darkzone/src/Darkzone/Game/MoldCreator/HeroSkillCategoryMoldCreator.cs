/*
 * Registers "hero_skill_category" with the base MoldCreator; Create returns a new empty
 * HeroSkillCategoryMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class HeroSkillCategoryMoldCreator : MoldCreator<HeroSkillCategoryMold>
    {
        public HeroSkillCategoryMoldCreator() : base("hero_skill_category") { }
        public override HeroSkillCategoryMold Create()
        {
            return new HeroSkillCategoryMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(HeroSkillCategoryMold);
        }
    }
}
