/*
 * Registers "news_content_bullet" and creates empty NewsContentBulletMold instances. Convert
 * downcasts the given mold to NewsContentBulletMold before casting to NewsContentBullet, so
 * passing any other mold type throws InvalidCastException.
 */
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Data
{
    public class NewsContentBulletMoldCreator : MoldCreator<NewsContentBulletMold>
    {
        public NewsContentBulletMoldCreator() : base("news_content_bullet") { }
        public override NewsContentBulletMold Create()
        {
            return new NewsContentBulletMold();
        }

        public override GameData Convert(JsonGameMold mold) { return (NewsContentBullet)(NewsContentBulletMold)mold; }
        public override Type GetMoldClassType()
        {
            return typeof(NewsContentBulletMold);
        }
    }
}
