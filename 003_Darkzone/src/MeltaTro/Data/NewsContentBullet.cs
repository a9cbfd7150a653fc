/*
 * Wraps a NewsContentBulletMold as game data holding its text; type and subtype go to the base
 * constructor, and casting a null mold yields null.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data{
  public class NewsContentBullet : GameData{
    
    public NewsContentBullet(string type, string subtype) : base(type, subtype){}
    
    public NewsContentBullet(NewsContentBulletMold mold) : this(mold.type, mold.subtype)
    {
      Text = mold.text;
    }

    public string Text { get; set; }

    public static explicit operator NewsContentBullet(NewsContentBulletMold mold)
    {
      return mold == null ? null : new NewsContentBullet(mold);
    }
  }
}
