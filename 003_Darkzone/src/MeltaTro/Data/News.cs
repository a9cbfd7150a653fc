/*
 * Holds one news item as GameData: type and subtype, language, header, ids, image id, three
 * timestamps and a list of NewsContent sections. A NewsMold becomes a News through the explicit
 * cast or the mold constructor, which copies the scalar fields to properties and the content array
 * into the list.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;


namespace MeltaTro.Data
{
    /// <summary>
    /// Contains the data for a single News event.
    /// </summary>
    public class News : GameData
    {
        public List<NewsContent> content;

        #region Constructors

        public News( string type, string subtype ) : base( type, subtype )
        {
            // Created here so that the mold constructor, which chains through this one, has a list
            // to copy into.
            this.content = new List<NewsContent>();
        }

        public News( NewsMold mold ) : this( mold.type, mold.subtype )
        {
            this.Language = mold.language;
            this.Header = mold.header;
            this.UniqueId = mold.uid;
            this.RealmUid = mold.realm;
            this.ImageId = mold.image_id;
            this.CreatedTime = mold.created_ts;
            this.StartTime = mold.start_ts;
            this.EventTime = mold.event_ts;

            CopyArrayToList( mold.content, this.content );
        }

        /// <summary>
        /// Maps a null mold to null instead of building an object, so the cast can be applied to
        /// optional data.
        /// </summary>
        public static explicit operator News( NewsMold mold )
        {
            if( mold == null )
            {
                return null;
            }
            return new News( mold );
        }

        #endregion

        public string Language { get; set; }
        public string Header { get; set; }
        public long UniqueId { get; set; }
        public long RealmUid { get; set; }
        public int ImageId { get; set; }
        public long CreatedTime { get; set; }
        public long StartTime { get; set; }
        public long EventTime { get; set; }
    }
}
