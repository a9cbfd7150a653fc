/*
 * Holds one news item: language, header, url, uid, an image number, a realm, three timestamps, a
 * news_reward number and an array of NewsContentMold blocks. OnParseKey assigns each field when
 * its key appears. It uses explicit LitJson casts for language, header and image_id, and the
 * GetString and GetLong helpers for the rest. The content blocks are built through
 * ParseBaseObjectArray, and unknown keys fall through to the default case. DoClone copies every
 * field, and the content array is shared rather than rebuilt.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class NewsMold : JsonGameMold
    {
        public string language;
        public string header;
        public string url;
        public long uid;
        public int image_id;
        public long realm;
        public long created_ts;
        public long start_ts;
        public long event_ts;
        /// <summary>
        /// news_reward is stored as a plain long, not as a NewsRewardMold object.
        /// </summary>
        public long news_reward;
        public NewsContentMold[] content;

        public NewsMold()
            : base("news")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new NewsMold();
        }

        protected override object DoClone()
        {
            return new NewsMold()
            {
                language = this.language,
                header = this.header,
                url = this.url,
                uid = this.uid,
                image_id = this.image_id,
                realm = this.realm,
                created_ts = this.created_ts,
                start_ts = this.start_ts,
                event_ts = this.event_ts,
                news_reward = this.news_reward,
                content = this.content,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "language":
                    language = ((string)value);
                    break;

                case "header":
                    header = ((string)value);
                    break;

                case "url":
                    url = value.GetString();
                    break;

                case "uid":
                    uid = value.GetLong();
                    break;

                case "image_id":
                    // The explicit int cast expects the JsonData to hold an int, unlike the long
                    // fields read through GetLong.
                    image_id = ((int)value);
                    break;

                case "realm":
                    realm = value.GetLong();
                    break;

                case "created_ts":
                    // created_ts, start_ts and event_ts are each parsed on their own. Nothing here
                    // checks their order or relation.
                    created_ts = value.GetLong();
                    break;

                case "start_ts":
                    start_ts = value.GetLong();
                    break;

                case "event_ts":
                    event_ts = value.GetLong();
                    break;

                case "news_reward":
                    news_reward = value.GetLong();
                    break;

                case "content":
                    content = value.ParseBaseObjectArray<NewsContentMold>(moldManager, isMold);
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
