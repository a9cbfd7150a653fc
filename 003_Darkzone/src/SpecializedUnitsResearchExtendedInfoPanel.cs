/*
 * Research detail panel for specialized-unit research that tracks a single stat per level.
 * IdentifyStatNames adds the first stat of level 1 to the base class's statMolds list, and
 * SetupStatNames labels the header from the research subtype. PopulateScrollStats then fills each
 * level row by looking up that same stat subtype in the row's stats. It also marks the row that
 * matches the player's current research level.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class SpecializedUnitsResearchExtendedInfoPanel : ResearchExtendedInfoPanel
{
	[Translate("Mech Attack", ManualUpdate = false)]
	public const string mechAttackName = "specialized_unit_research_mech_attack";
	
	[Translate("Mech Defense", ManualUpdate = false)]
	public const string mechDefenseName = "specialized_unit_research_mech_defense";
	
	[Translate("Mech Armor", ManualUpdate = false)]
	public const string mechArmorName = "specialized_unit_research_mech_armor";
	
	[Translate("Mech Health", ManualUpdate = false)]
	public const string mechHealthName = "specialized_unit_research_mech_health";
	
	[Translate("Prototype Attack", ManualUpdate = false)]
	public const string prototypeAttackName = "specialized_unit_research_prototype_attack";
	
	[Translate("Prototype Defense", ManualUpdate = false)]
	public const string prototypeDefenseName = "specialized_unit_research_prototype_defense";
	
	[Translate("Prototype Armor", ManualUpdate = false)]
	public const string prototypeArmorName = "specialized_unit_research_prototype_armor";
	
	[Translate("Prototype Health", ManualUpdate = false)]
	public const string prototypeHealthName = "specialized_unit_research_prototype_health";
	
	[Translate("Alien Attack", ManualUpdate = false)]
	public const string alienAttackName = "specialized_unit_research_alien_attack";
	
	[Translate("Alien Defense", ManualUpdate = false)]
	public const string alienDefenseName = "specialized_unit_research_alien_defense";
	
	[Translate("Alien Armor", ManualUpdate = false)]
	public const string alienArmorName = "specialized_unit_research_alien_armor";
	
	[Translate("Alien Health", ManualUpdate = false)]
	public const string alienHealthName = "specialized_unit_research_alien_health";
	
	protected override void PopulateScrollStats(int index, ScrollElement newScrollElement, StatMold[] stats)
	{
		// Only the first data field is used, because the panel shows one stat.
		Text statLabel = newScrollElement.dataFields[0];
		
		// statMolds must already hold the stat added by IdentifyStatNames before rows are
		// populated.
		string attackSubtype = statMolds[0].subtype;
		StatMold statMold = stats.Get(attackSubtype);
		statLabel.text = GetTextFromStat(statMold);
		
		// The marker is shown only on the row whose index equals the current research level; this
		// code does not turn it off on other rows.
		if (newScrollElement.atLevelImage != null && research != null && research.GetLevel() == index)
		{
			newScrollElement.atLevelImage.gameObject.SetActive(true);
		}
	}
	
	protected override void IdentifyStatNames(ResearchMold research)
	{
		PrepareStatMoldList();
		
		// The first stat of level 1 decides which stat subtype every row shows.
		ResearchLevelMold rlm = research.GetLevelAt(1);
		StatMold[] stats = rlm.stats;
		
		statMolds.Add(stats[0]);
	}
	
	protected override void SetupStatNames(ResearchMold research)
	{
		IdentifyStatNames(research);

		// The header label comes from the research subtype mapped to a ResearchType, not from the
		// stat itself.
		dataFieldLabels[0].text = GetStatName(EnumUtils.GetResearchType(research.subtype));
	}

	private string GetStatName(ResearchType researchType)
	{
		switch (researchType)
		{
			case ResearchType.specialized_mech_attack: return LanguageContext.GetScriptLanguageEntry(mechAttackName);
			case ResearchType.specialized_mech_defense: return LanguageContext.GetScriptLanguageEntry(mechDefenseName);
			case ResearchType.specialized_mech_health: return LanguageContext.GetScriptLanguageEntry(mechArmorName);
			case ResearchType.specialized_prototype_attack: return LanguageContext.GetScriptLanguageEntry(prototypeAttackName);
			case ResearchType.specialized_prototype_defense: return LanguageContext.GetScriptLanguageEntry(prototypeDefenseName);
			case ResearchType.specialized_prototype_health: return LanguageContext.GetScriptLanguageEntry(prototypeArmorName);
			case ResearchType.specialized_alien_attack: return LanguageContext.GetScriptLanguageEntry(alienAttackName);
			case ResearchType.specialized_alien_defense: return LanguageContext.GetScriptLanguageEntry(alienDefenseName);
			case ResearchType.specialized_alien_health: return LanguageContext.GetScriptLanguageEntry(alienArmorName);
			// Any subtype outside the listed cases leaves the header empty.
			default: return string.Empty;
		}
	}
}
