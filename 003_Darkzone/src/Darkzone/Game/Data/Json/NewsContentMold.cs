/*
 * Holds one section of a news item, made of subheader text, body text and an array of bullet molds
 * parsed as nested objects. Instances of this mold are themselves parsed inside the content array
 * of NewsMold, and Convert turns one into a NewsContent.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class NewsContentMold : JsonGameMold
	{
		public NewsContentBulletMold[] bullets;
		
		public string text;
		
		public string subheader;
		
		public NewsContentMold() : base("news_content"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new NewsContentMold();
		}
		
		/// <summary>
		/// The bullets array is assigned by reference, so the clone and the original share the same
		/// bullet molds.
		/// </summary>
		protected override object DoClone()
		{
			return new NewsContentMold
			{
				bullets = bullets,
				text = text,
				subheader = subheader
			};
		}
		
		public override GameData Convert()
		{
			return (NewsContent)this;
		}
		
		public static explicit operator NewsContent(NewsContentMold mold)
		{
			if(mold==null) return null;
			return new NewsContent(mold);
		}
		
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "bullets": bullets = value.ParseBaseObjectArray<NewsContentBulletMold>(isMold); break;
				case "text": text = value.GetString(false); break;
				case "subheader": subheader = value.GetString(false); break;
			}
		}
	}
}
