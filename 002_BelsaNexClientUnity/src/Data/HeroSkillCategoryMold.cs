/*
 * A named category for hero skills, holding only a name and created under the type key
 * "hero_skill_category". It parses that key, copies it in DoClone and returns it from GetName for
 * INameable.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
	public partial class HeroSkillCategoryMold : JsonGameMold, INameable
	{
		public System.String name;
		public HeroSkillCategoryMold()
		: base("hero_skill_category")
		{
		}
		public override JsonGameMold CloneNew()
		{
			return new HeroSkillCategoryMold();
		}

		protected override object DoClone()
		{
			return new HeroSkillCategoryMold()
			{
		 name = this.name
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "name":
				{
					// Explicit cast: the JSON value must be a string.
					name = (string) value;
					break;
				}
			}
		}

		public String GetName()
		{
			return name;
		}
	}
}
