/*
 * Describes a hero skill: a category, a name, level and source numbers, and a levels array of
 * HeroSkillLevelMold entries. The nested category and levels are parsed through the mold manager.
 * DoClone copies the fields while sharing those nested objects, and GetName serves INameable.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
	public partial class HeroSkillMold : JsonGameMold, INameable
	{
		public HeroSkillCategoryMold category;
		public System.String name;
		/// <summary>
		/// level is a single int, and levels is a separate array parsed from its own key. The class
		/// does not link the two.
		/// </summary>
		public System.Int32 level;
		public System.Int32 source;
		public HeroSkillLevelMold[] levels;

		public HeroSkillMold()
		: base("hero_skill")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new HeroSkillMold();
		}

		protected override object DoClone()
		{
			return new HeroSkillMold()
			{
		 category = this.category, name = this.name, source = this.source, level = this.level, levels = this.levels
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "category":
				{
					category = value.ParseBaseObject<HeroSkillCategoryMold>(moldManager, isMold);
					break;
				}
				case "name":
				{
					name = (string) value;
					break;
				}
				case "level":
				{
					level = (int) value;
					break;
				}
				case "source":
				{
					source = (int) value;
					break;
				}
				case "levels":
				{
					levels = value.ParseBaseObjectArray<HeroSkillLevelMold>(moldManager, isMold);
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
