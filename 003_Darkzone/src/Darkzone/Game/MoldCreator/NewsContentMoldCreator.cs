using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// Factory registered under "news_content"; creates empty NewsContentMold instances for
    /// parsing.
    /// </summary>
    public class NewsContentMoldCreator : MoldCreator<NewsContentMold>
    {
        public NewsContentMoldCreator() : base("news_content") { }
        public override NewsContentMold Create()
        {
            return new NewsContentMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(NewsContentMold);
        }
    }
}
