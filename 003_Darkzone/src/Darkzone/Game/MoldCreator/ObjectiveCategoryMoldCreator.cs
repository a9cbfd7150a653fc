/*
 * Registers "objective_category" and creates empty ObjectiveCategoryMold instances. Convert
 * downcasts the given mold to ObjectiveCategoryMold before casting to ObjectiveCategory, so a mold
 * of any other type throws InvalidCastException.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
    public class ObjectiveCategoryMoldCreator : MoldCreator<ObjectiveCategoryMold>
    {
        public ObjectiveCategoryMoldCreator() : base("objective_category") { }
        public override ObjectiveCategoryMold Create()
        {
            return new ObjectiveCategoryMold();
        }

        public override GameData Convert(JsonGameMold mold) { return (ObjectiveCategory)(ObjectiveCategoryMold)mold; }
        public override Type GetMoldClassType()
        {
            return typeof(ObjectiveCategoryMold);
        }
    }
}
