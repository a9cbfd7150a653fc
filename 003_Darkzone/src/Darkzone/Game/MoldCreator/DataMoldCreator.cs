/*
 * Registers "data" with the base MoldCreator; Create returns a new empty DataMold and
 * GetMoldClassType reports that same type.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    public class DataMoldCreator : MoldCreator<DataMold>
    {
        public DataMoldCreator() : base("data") { }
        public override DataMold Create()
        {
            return new DataMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(DataMold);
        }
    }
}
