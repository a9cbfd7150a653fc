/*
 * Registers "hero_skill" with the base MoldCreator; Create returns a new empty HeroSkillMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class HeroSkillMoldCreator : MoldCreator<HeroSkillMold>
    {
        public HeroSkillMoldCreator() : base("hero_skill") { }
        public override HeroSkillMold Create()
        {
            return new HeroSkillMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(HeroSkillMold);
        }
    }
}
