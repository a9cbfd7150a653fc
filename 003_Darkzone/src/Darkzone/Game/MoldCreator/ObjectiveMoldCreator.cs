/*
 * Registers "objective" and creates empty ObjectiveMold instances. Convert downcasts the given
 * mold to ObjectiveMold, throwing InvalidCastException for any other mold type, then casts it to
 * Objective.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
    public class ObjectiveMoldCreator : MoldCreator<ObjectiveMold>
    {
        public ObjectiveMoldCreator() : base("objective") { }
        public override ObjectiveMold Create()
        {
            return new ObjectiveMold();
        }

        public override GameData Convert(JsonGameMold mold) { return (Objective)(ObjectiveMold)mold; }
        public override Type GetMoldClassType()
        {
            return typeof(ObjectiveMold);
        }
    }
}
