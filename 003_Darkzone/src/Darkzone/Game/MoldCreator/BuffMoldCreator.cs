/*
 * Registers "buff" with the base MoldCreator; Create returns a new empty BuffMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class BuffMoldCreator : MoldCreator<BuffMold>
    {
        public BuffMoldCreator() : base("buff") { }
        public override BuffMold Create()
        {
            return new BuffMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(BuffMold);
        }
    }
}
