/*
 * Parses an objective category that carries only a name and serves as the category field of
 * ObjectiveMold. Convert turns it into an ObjectiveCategory through the explicit operator, which
 * returns null for a null mold.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class ObjectiveCategoryMold : JsonGameMold
	{
		public string name;
		
		public ObjectiveCategoryMold() : base("objective_category"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new ObjectiveCategoryMold();
		}
		
		protected override object DoClone()
		{
			return new ObjectiveCategoryMold
			{
				name = name
			};
		}
		
		public override GameData Convert()
		{
			return (ObjectiveCategory)this;
		}
		
		public static explicit operator ObjectiveCategory(ObjectiveCategoryMold mold)
		{
			if(mold==null) return null;
			return new ObjectiveCategory(mold);
		}
		
		/// <summary>
		/// Any key other than name is ignored.
		/// </summary>
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "name": name = (string)value; break;
			}
		}
	}
}
