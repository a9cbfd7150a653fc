/*
 * Registers "news" and creates empty NewsMold instances. Convert downcasts the mold to NewsMold,
 * throwing InvalidCastException for other mold types, then casts it to News.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
    public class NewsMoldCreator : MoldCreator<NewsMold>
    {
        public NewsMoldCreator() : base("news") { }
        public override NewsMold Create()
        {
            return new NewsMold();
        }

        public override GameData Convert(JsonGameMold mold) { return (News)(NewsMold)mold; }
        public override Type GetMoldClassType()
        {
            return typeof(NewsMold);
        }
    }
}
