/*
 * Registers "hero_level" with the base MoldCreator; Create returns a new empty HeroLevelMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class HeroLevelMoldCreator : MoldCreator<HeroLevelMold>
    {
        public HeroLevelMoldCreator() : base("hero_level") { }
        public override HeroLevelMold Create()
        {
            return new HeroLevelMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(HeroLevelMold);
        }
    }
}
