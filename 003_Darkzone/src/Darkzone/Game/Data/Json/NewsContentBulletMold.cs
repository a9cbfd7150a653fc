/*
 * Wraps a single text bullet of news content: OnParseKey reads the text key, DoClone copies it,
 * and Convert builds a NewsContentBullet through the explicit operator, which maps a null mold to
 * null.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class NewsContentBulletMold : JsonGameMold
	{
		public string text;
		
		public NewsContentBulletMold() : base("news_content_bullet"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new NewsContentBulletMold();
		}
		
		protected override object DoClone()
		{
			return new NewsContentBulletMold
			{
				text = text
			};
		}
		
		public override GameData Convert()
		{
			return (NewsContentBullet)this;
		}
		
		public static explicit operator NewsContentBullet(NewsContentBulletMold mold)
		{
			if(mold==null) return null;
			return new NewsContentBullet(mold);
		}
		
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "text": text = (string)value; break;
			}
		}
	}
}
