/*
 * Wraps a single text string for a news bullet. OnParseKey sets text from the "text" key through
 * LitJson's string cast and ignores everything else. DoClone copies that one field into a new
 * instance.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class NewsContentBulletMold : JsonGameMold
    {
        /// <summary>
        /// Stays null until a "text" key is parsed.
        /// </summary>
        public string text;

        public NewsContentBulletMold()
            : base("news_content_bullet")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new NewsContentBulletMold();
        }

        protected override object DoClone()
        {
            return new NewsContentBulletMold()
            {
                text = this.text,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "text":
                    text = ((string)value);
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
