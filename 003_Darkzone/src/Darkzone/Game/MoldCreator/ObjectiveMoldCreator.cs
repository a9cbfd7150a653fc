using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// Factory registered under "objective"; creates empty ObjectiveMold instances for parsing.
    /// </summary>
    public class ObjectiveMoldCreator : MoldCreator<ObjectiveMold>
    {
        public ObjectiveMoldCreator() : base("objective") { }
        public override ObjectiveMold Create()
        {
            return new ObjectiveMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(ObjectiveMold);
        }
    }
}
