/*
 * Describes one hero skill level as two arrays, requirements and stats. Each is parsed from its
 * JSON key through ParseBaseObjectArray with the mold manager.
 */
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class HeroSkillLevelMold : JsonGameMold
	{
		public RequirementMold[] requirements;
		public StatMold[] stats;

		public HeroSkillLevelMold()
		: base("hero_skill_level")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new HeroSkillLevelMold();
		}

		protected override object DoClone()
		{
			// Shallow copy: both arrays are shared with the source rather than duplicated, so an
			// edit to an element shows up in both objects.
			return new HeroSkillLevelMold()
			{
		 requirements = this.requirements, stats = this.stats
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "requirements":
				{
					requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
					break;
				}
				case "stats":
				{
					stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
					break;
				}
			}
		}
	}
}
