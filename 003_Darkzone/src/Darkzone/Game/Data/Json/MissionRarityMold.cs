/*
 * Parses a mission rarity, made of a name and an integer weight, from JSON and converts it to a
 * MissionRarity through the explicit operator. GetName exposes the name for the INameable
 * interface.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class MissionRarityMold : JsonGameMold, BelsaNex.ClientUnity.Data.Interfaces.INameable
	{
		public string name;
		
		public int weight;
		
		public MissionRarityMold() : base("mission_rarity"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new MissionRarityMold();
		}
		
		protected override object DoClone()
		{
			return new MissionRarityMold
			{
				name = name,
				weight = weight
			};
		}
		
		public override GameData Convert()
		{
			return (MissionRarity)this;
		}
		
		/// <summary>
		/// A null mold returns null, so Convert never builds a MissionRarity from a missing mold.
		/// </summary>
		public static explicit operator MissionRarity(MissionRarityMold categoryData)
		{
			if(categoryData==null) return null;
			return new MissionRarity(categoryData);
		}
		
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "name": name = (string)value; break;
				// weight is a direct cast, so the JSON value must already be an integer.
				case "weight": weight = (int)value; break;
			}
		}
		
		public string GetName()
		{
			return name;
		}
	}
}
