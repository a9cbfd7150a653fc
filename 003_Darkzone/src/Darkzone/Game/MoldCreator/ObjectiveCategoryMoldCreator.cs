using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// Factory registered under "objective_category"; creates empty ObjectiveCategoryMold instances
    /// for parsing.
    /// </summary>
    public class ObjectiveCategoryMoldCreator : MoldCreator<ObjectiveCategoryMold>
    {
        public ObjectiveCategoryMoldCreator() : base("objective_category") { }
        public override ObjectiveCategoryMold Create()
        {
            return new ObjectiveCategoryMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ObjectiveCategoryMold);
        }
    }
}
