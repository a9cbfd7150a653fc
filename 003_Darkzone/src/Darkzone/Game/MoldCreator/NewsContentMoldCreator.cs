/*
 * Registers "news_content" and creates empty NewsContentMold instances. Convert downcasts the mold
 * to NewsContentMold, throwing InvalidCastException for any other mold type, then casts it to
 * NewsContent.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
    public class NewsContentMoldCreator : MoldCreator<NewsContentMold>
    {
        public NewsContentMoldCreator() : base("news_content") { }
        public override NewsContentMold Create()
        {
            return new NewsContentMold();
        }

        public override GameData Convert(JsonGameMold mold) { return (NewsContent)(NewsContentMold)mold; }
        public override Type GetMoldClassType()
        {
            return typeof(NewsContentMold);
        }
    }
}
