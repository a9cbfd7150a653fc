/*
 * Looks up a game mold's display name by type string and subtype, then localizes it. The typed
 * wrappers fix the type string, or first map an enum to its subtype. GetNameFromMold does all the
 * work; the wrappers differ only in the type they pass.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;

namespace MeltaTro.Localization
{
	public static class LanguageContextHelper
	{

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
		/// Falls back in steps. It returns null when there is no MoldManager, and the raw subtype
		/// when GetMold gives null or a mold that is not INameable. It also returns the subtype
		/// when the language has no entry for the name, so an unlocalized item subtype comes back
		/// as itself.
		/// </summary>
		public static string GetNameFromMold(string type, string subtype)
		{
			MoldManager moldManager = MoldManager.Get();
			if (moldManager == null)
				return null;

			JsonGameMold jsonGameMold = moldManager.GetMold(type, subtype);
			INameable nameable = jsonGameMold as INameable;
			if (nameable == null)
				return subtype;

			string name = nameable.GetName();
			string result = LanguageContext.GetServerLanguageEntry(name);

			return result != null ? result : subtype;
		}

	}
}
