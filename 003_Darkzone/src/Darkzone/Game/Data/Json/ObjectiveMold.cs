/*
 * Parses an objective with its name, an integer level, a category and an array of level
 * definitions, nesting ObjectiveCategoryMold and ObjectiveLevelMold parsing, and converts the
 * result to an Objective. GetName returns name for the INameable interface.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class ObjectiveMold : JsonGameMold, BelsaNex.ClientUnity.Data.Interfaces.INameable
	{
		public ObjectiveCategoryMold category;
		
		public string name;
		
		public int level;
		
		public ObjectiveLevelMold[] levels;
		
		public ObjectiveMold() : base("objective"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new ObjectiveMold();
		}
		
		/// <summary>
		/// category and levels are shared by reference with the clone, not deep-copied.
		/// </summary>
		protected override object DoClone()
		{
			return new ObjectiveMold
			{
				category = category,
				name = name,
				level = level,
				levels = levels
			};
		}
		
		public override GameData Convert()
		{
			return (Objective)this;
		}
		
		public static explicit operator Objective(ObjectiveMold objectiveData)
		{
			if(objectiveData==null) return null;
			return new Objective(objectiveData);
		}
		
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "name": name = (string)value; break;
				case "level": level = (int)value; break;
				// The existing levels array is handed to the parser together with isMold, the same
				// way ObjectiveLevelMold passes its requirements.
				case "levels": levels = value.ParseBaseObjectArray<ObjectiveLevelMold>(levels, isMold); break;
				case "category": category = value.ParseBaseObject<ObjectiveCategoryMold>(isMold); break;
			}
		}
		
		public string GetName()
		{
			return name;
		}
	}
}
