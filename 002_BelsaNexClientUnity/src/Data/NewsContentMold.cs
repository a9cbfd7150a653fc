/*
 * Represents one block of news content: a subheader, body text and a list of bullets. OnParseKey
 * fills these from matching keys, building bullets as NewsContentBulletMold objects through
 * ParseBaseObjectArray. DoClone copies the strings and shares the bullets array by reference.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class NewsContentMold : JsonGameMold
    {
        public NewsContentBulletMold[] bullets;
        public string text;
        public string subheader;

        public NewsContentMold()
            : base("news_content")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new NewsContentMold();
        }

        protected override object DoClone()
        {
            return new NewsContentMold()
            {
                bullets = this.bullets,
                text = this.text,
                subheader = this.subheader,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "bullets":
                    // Each array entry becomes a NewsContentBulletMold, parsed with the same
                    // MoldManager and the inherited isMold flag.
                    bullets = value.ParseBaseObjectArray<NewsContentBulletMold>(moldManager, isMold);
                    break;

                case "text":
                    text = value.GetString();
                    break;

                case "subheader":
                    subheader = value.GetString();
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
