/*
 * Game data carrying one text string, built from type and subtype or from a mold.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class NewsContentBullet : GameData
    {
        public NewsContentBullet(string type, string subtype) : base(type, subtype)
        {
        }

        /// <summary>
        /// Chains to the type-subtype constructor first, then copies the mold's text.
        /// </summary>
        public NewsContentBullet(NewsContentBulletMold mold) : this(mold.type, mold.subtype)
        {
            Text = mold.text;
        }

        public string Text
        {
            get; set;
        }
    }
}
