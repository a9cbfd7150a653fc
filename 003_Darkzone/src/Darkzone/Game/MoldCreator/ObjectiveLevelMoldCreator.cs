/*
 * Registers "objective_level" and creates empty ObjectiveLevelMold instances. Convert downcasts
 * the given mold to ObjectiveLevelMold before casting to ObjectiveLevel, so any other mold type
 * throws InvalidCastException.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
    public class ObjectiveLevelMoldCreator : MoldCreator<ObjectiveLevelMold>
    {
        public ObjectiveLevelMoldCreator() : base("objective_level") { }
        public override ObjectiveLevelMold Create()
        {
            return new ObjectiveLevelMold();
        }

        public override GameData Convert(JsonGameMold mold) { return (ObjectiveLevel)(ObjectiveLevelMold)mold; }
        public override Type GetMoldClassType()
        {
            return typeof(ObjectiveLevelMold);
        }
    }
}
