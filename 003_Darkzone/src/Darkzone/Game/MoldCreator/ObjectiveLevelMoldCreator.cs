using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// Factory registered under "objective_level"; creates empty ObjectiveLevelMold instances for
    /// parsing.
    /// </summary>
    public class ObjectiveLevelMoldCreator : MoldCreator<ObjectiveLevelMold>
    {
        public ObjectiveLevelMoldCreator() : base("objective_level") { }
        public override ObjectiveLevelMold Create()
        {
            return new ObjectiveLevelMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ObjectiveLevelMold);
        }
    }
}
