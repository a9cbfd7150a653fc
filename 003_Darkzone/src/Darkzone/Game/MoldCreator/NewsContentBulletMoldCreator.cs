using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.MoldCreator
{
    /// <summary>
    /// Factory registered under "news_content_bullet"; creates empty NewsContentBulletMold
    /// instances for parsing.
    /// </summary>
    public class NewsContentBulletMoldCreator : MoldCreator<NewsContentBulletMold>
    {
        public NewsContentBulletMoldCreator() : base("news_content_bullet") { }
        public override NewsContentBulletMold Create()
        {
            return new NewsContentBulletMold();
        }

        public override Type GetMoldClassType()
        {
            return typeof(NewsContentBulletMold);
        }
    }
}
