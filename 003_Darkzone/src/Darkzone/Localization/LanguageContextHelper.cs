/*
 * Turns mold categories and subtypes into display names. Each typed wrapper passes a fixed
 * category string, converting enums to subtypes through EnumUtils where needed. GetNameFromMold
 * then looks up the mold and translates its name through the server language entries.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Localization;

namespace Darkzone.Localization
{
    public static class LanguageContextHelper
    {
        /// <summary>
        /// The structure enum is mapped to its subtype string before the lookup; the string
        /// overload below skips that step.
        /// </summary>
        public static string GetStructureNameFromMold(StructureType structuretype)
        {
            return GetNameFromMold("structure", EnumUtils.GetStructureSubtype(structuretype));
        }

        public static string GetStructureNameFromMold(string subtype)
        {
            return GetNameFromMold("structure", subtype);
        }

        public static string GetItemNameFromMold(string subtype)
        {
            return GetNameFromMold("item", subtype);
        }

        public static string GetCurrencyNameFromMold(string subtype)
        {
            return GetNameFromMold("currency", subtype);
        }

        public static string GetStatNameFromMold(string subtype)
        {
            return GetNameFromMold("stat", subtype);
        }

        public static string GetResearchNameFromMold(ResearchType researchType)
        {
            return GetNameFromMold("research", EnumUtils.GetResearchSubtype(researchType));
        }

        public static string GetResearchNameFromMold(string subtype)
        {
            return GetNameFromMold("research", subtype);
        }

        public static string GetSkillNameFromMold(HeroSkillType heroSkillType)
        {
            return GetNameFromMold("hero_skill", EnumUtils.GetHeroSkillSubtype(heroSkillType));
        }

        public static string GetAllianceRankNameFromMold(string subtype)
        {
            return GetNameFromMold("alliance_rank", subtype);
        }

        public static string GetUnitNameFromMold(string subtype)
        {
            return GetNameFromMold("unit", subtype);
        }

        /// <summary>
        /// Returns null when no MoldManager exists. Returns the subtype itself when the mold is
        /// missing, when it does not implement INameable, or when the server language has no entry
        /// for the mold's name. Only a found translation replaces the subtype, so untranslated
        /// names show the raw subtype.
        /// </summary>
        public static string GetNameFromMold(string type, string subtype)
        {
            MoldManager moldManager = MoldManager.Get();
            if (moldManager == null)
            {
                return null;
            }
            INameable nameable = moldManager.GetMold(type, subtype) as INameable;
            if (nameable == null)
            {
                return subtype;
            }
            string translation = LanguageContext.GetServerLanguageEntry(nameable.GetName());
            return (translation != null) ? translation : subtype;
        }
    }
}
