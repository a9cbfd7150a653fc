/*
 * Wraps a hero skill category mold as game data, carrying over its type, subtype and name, and
 * offers an explicit cast from a mold.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class HeroSkillCategory : GameData
    {
        public HeroSkillCategory(string type, string subtype) : base(type, subtype)
        {
        }

        /// <summary>
        /// Base construction runs first and Name is copied afterwards; a null mold throws here, so
        /// the explicit cast checks for null before calling this.
        /// </summary>
        public HeroSkillCategory(HeroSkillCategoryMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
        }

        public string Name { get; set; }

        public static explicit operator HeroSkillCategory(HeroSkillCategoryMold mold)
        {
            if (mold is null)
                return null;

            return new HeroSkillCategory(mold);
        }
    }
}
