using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// Factory registered under "news"; creates empty NewsMold instances for parsing.
    /// </summary>
    public class NewsMoldCreator : MoldCreator<NewsMold>
    {
        public NewsMoldCreator() : base("news") { }
        public override NewsMold Create()
        {
            return new NewsMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(NewsMold);
        }
    }
}
