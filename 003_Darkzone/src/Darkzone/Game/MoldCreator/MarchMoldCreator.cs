/*
 * Registers "march" with the base MoldCreator; Create returns a new empty MarchMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class MarchMoldCreator : MoldCreator<MarchMold>
    {
        public MarchMoldCreator() : base("march") { }
        public override MarchMold Create()
        {
            return new MarchMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(MarchMold);
        }
    }
}
