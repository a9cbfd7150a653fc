/*
 * Models one news entry: language, header, uid, image id, realm, creation and event timestamps,
 * and a content array of NewsContentMold sections that each hold their own bullets. OnParseKey
 * fills the fields, DoClone makes a shallow copy, and Convert wraps the mold in a News.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class NewsMold : JsonGameMold
	{
		public string language;
		
		public string header;
		
		public long uid;
		
		public int image_id;
		
		public long realm;
		
		public long created_ts;
		
		public long event_ts;
		
		public NewsContentMold[] content;
		
		public NewsMold() : base("news"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new NewsMold();
		}
		
		/// <summary>
		/// content is shared by reference with the clone, so a change to one of its sections
		/// through either mold shows in both.
		/// </summary>
		protected override object DoClone()
		{
			return new NewsMold
			{
				language = language,
				header = header,
				uid = uid,
				image_id = image_id,
				realm = realm,
				created_ts = created_ts,
				event_ts = event_ts,
				content = content
			};
		}
		
		public override GameData Convert()
		{
			return (News)this;
		}
		
		public static explicit operator News(NewsMold mold)
		{
			if(mold==null) return null;
			return new News(mold);
		}

		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "language": language = (string)value; break;
				case "header": header = (string)value; break;
				case "uid": uid = value.GetLong(); break;
				case "image_id": image_id = (int)value; break;
				case "realm": realm = value.GetLong(false); break;
				case "created_ts": created_ts = value.GetLong(false); break;
				case "event_ts": event_ts = value.GetLong(false); break;
				// The base isMold flag is forwarded so each nested section is parsed with the same
				// flag as this mold.
				case "content": content = value.ParseBaseObjectArray<NewsContentMold>(isMold); break;
			}
		}
	}
}
