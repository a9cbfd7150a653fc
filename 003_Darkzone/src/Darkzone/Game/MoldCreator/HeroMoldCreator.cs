/*
 * Registers "hero" with the base MoldCreator; Create returns a new empty HeroMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class HeroMoldCreator : MoldCreator<HeroMold>
    {
        public HeroMoldCreator() : base("hero") { }
        public override HeroMold Create()
        {
            return new HeroMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(HeroMold);
        }
    }
}
