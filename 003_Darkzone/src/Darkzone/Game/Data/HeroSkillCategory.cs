/*
 * Game data entry carrying a name besides its type and subtype; the mold constructor copies all
 * three fields from the mold.
 */
namespace Darkzone.Game.Data
{	
	public class HeroSkillCategory : BelsaNex.ClientUnity.Data.GameData
	{
        public HeroSkillCategory(string type, string subtype) : base(type, subtype)
        {
        }

        public HeroSkillCategory(Darkzone.Game.Data.Json.HeroSkillCategoryMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
        }

        public string Name
        {
            get;
            set;
        }
    }
}
