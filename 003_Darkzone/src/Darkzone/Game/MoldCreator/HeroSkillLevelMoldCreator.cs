/*
 * Registers "hero_skill_level" with the base MoldCreator; Create returns a new empty
 * HeroSkillLevelMold and GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class HeroSkillLevelMoldCreator : MoldCreator<HeroSkillLevelMold>
    {
        public HeroSkillLevelMoldCreator() : base("hero_skill_level") { }
        public override HeroSkillLevelMold Create()
        {
            return new HeroSkillLevelMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(HeroSkillLevelMold);
        }
    }
}
