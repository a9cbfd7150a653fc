/*
 * One section of a news item: text, subheader and a list of bullets, built from a NewsContentMold
 * through the constructor or the explicit cast, which returns null for a null mold.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace MeltaTro.Data
{
    public class NewsContent : GameData
    {
        public List<NewsContentBullet> bullets;

        #region Constructors

        public NewsContent( string type, string subtype ) : base( type, subtype )
        {
            this.bullets = new List<NewsContentBullet>();
        }

        public NewsContent( NewsContentMold mold ) : this( mold.type, mold.subtype )
        {
            // The bullets list already exists here because the chained constructor created it.
            CopyArrayToList( mold.bullets, this.bullets );
            this.Text = mold.text;
            this.Subheader = mold.subheader;
        }

        public static explicit operator NewsContent( NewsContentMold mold )
        {
            if( mold == null )
            {
                return null;
            }
            return new NewsContent( mold );
        }

        #endregion

        public string Text { get; set; }
        public string Subheader { get; set; }
    }
}
