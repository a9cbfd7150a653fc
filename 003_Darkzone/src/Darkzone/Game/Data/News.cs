/*
 * Holds news items built from server molds. A News carries a header, language, ids, an image id
 * and timestamps, plus an ordered list of NewsContent sections. Each section carries text, a
 * subheader and a list of bullets. The mold constructors chain to the type/subtype constructors,
 * so the lists exist before they are filled.
 */
using Darkzone.Game.Data.Json;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public class News : GameData
    {
        public News(string type, string subtype) : base(type, subtype)
        {
            content = new List<NewsContent>();
        }

        /// <summary>
        /// Chains to the constructor above first, so content is already an empty list when
        /// CopyArrayToList fills it from mold.content. The remaining properties are copied straight
        /// from the mold.
        /// </summary>
        public News(NewsMold mold) : this(mold.type, mold.subtype)
        { // server constructor
            Language = mold.language;
            Header = mold.header;
            UniqueId = mold.uid;
            RealmUid = mold.realm;
            ImageId = mold.image_id;
            CreatedTime = mold.created_ts;
            EventTime = mold.event_ts;

            CopyArrayToList(mold.content, content);
        }

        public List<NewsContent> content;
        public string Language { get; set; }
        public string Header { get; set; }
        public long UniqueId { get; set; }
        public long RealmUid { get; set; }
        public int ImageId { get; set; }
        public long CreatedTime { get; set; }
        public long EventTime { get; set; }

    } // class News

    public class NewsContent : GameData
    {
        public NewsContent(string type, string subtype) : base(type, subtype)
        {
            bullets = new List<NewsContentBullet>();
        }

        /// <summary>
        /// Uses the same ordering as News: the chained constructor creates bullets before
        /// CopyArrayToList fills it from the mold.
        /// </summary>
        public NewsContent(NewsContentMold mold) : this(mold.type, mold.subtype)
        { // server constructor
            CopyArrayToList(mold.bullets, bullets);
            Text = mold.text;
            Subheader = mold.subheader;
        }

        public List<NewsContentBullet> bullets;
        public string Text { get; set; }
        public string Subheader { get; set; }

    } // class NewsContent
}
