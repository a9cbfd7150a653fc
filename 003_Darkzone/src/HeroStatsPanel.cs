/*
 * Builds the stats tab as a list of instantiated rows: an attributes section with six base values,
 * then a stats section that merges stats from the hero's skills and equipped items. Init clears
 * the rows from the previous call and decides whether the hero is dead or captured. It then shows
 * the matching notice and passes that flag to every row. When no hero is given, the hero captured
 * by an enemy is used.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Utils;
using System.Collections.Generic;
using UnityEngine;

public class HeroStatsPanel : MonoBehaviour
{
	public GameObject prefabComponent;
	public GameObject prefabHeaderComponent;
	public Transform statPanelOffset;
	public GameObject deadHeroInformationElement;
	public GameObject capturedHeroInformationElement;

	/// <summary>
	/// Every row created by CreateStatPanel is tracked here so the next Init can clear it.
	/// </summary>
	private List<GameObject> listObjects = new List<GameObject>();

	private Hero theHero;
	
	public void Init(Hero hero)
	{
		theHero = hero ?? Player.GetCurrentPlayer().GetHeroCapturedByEnemy();

		UnityUtils.ClearGameObjectList(listObjects);

        var currentPlayer = Player.GetCurrentPlayer();
		bool isHeroDead = !currentPlayer.IsHeroAlive();
		// Captured is reported only for a hero that is not dead, so at most one notice shows.
		bool isHeroCaptured = !isHeroDead && theHero.IsCapturedOrDead(); 
		deadHeroInformationElement.SetActive(isHeroDead);
		capturedHeroInformationElement.SetActive(isHeroCaptured);
		SetupAttributeList(isHeroDead || isHeroCaptured);
		SetupBuffList(isHeroDead || isHeroCaptured);
	}
	
	private void SetupBuffList(bool isDeadOrCaptured)
	{
		Hero hero = theHero ?? Player.GetCurrentPlayer().GetHeroCapturedByEnemy();

		if (hero == null)
		{
			return;
		}

		List<Stat> allStats = new List<Stat>();

		List<HeroSkill> skills = hero.GetSkills();
		// Stats from skills are gathered first, then stats from equipped items, and the rows
		// follow that first-seen order.
		foreach (var skill in skills)
		{
			foreach (var stat in skill.GetCurrentLevel().GetStats())
			{
				CopyStat(allStats, stat);
			}
		}

		foreach (var item in hero.equipped)
		{
			var stats = BuffUtils.ConcatenateStats(item.GetCurrentLevel().stats);
			foreach (var stat in stats)
			{
				CopyStat(allStats, stat);
			}
		}

		// The stats header is added only when at least one stat was gathered.
		if (allStats.Count > 0)
		{
			AddHeader(LanguageContext.GetScriptLanguageEntry("stats_label"));
		}

		foreach (var stat in allStats)
		{
			string value;

			// A stat with a zero modifier shows its flat value; otherwise the modifier is shown as
			// a percentage.
			if (stat.Modifier == 0)
			{
				value = TextUtils.DisplayShortenedValue((long)stat.Value);
			}
			else
			{
				value = CostUtils.DisplayModifierAsPositiveDecimalPercentage(stat.Modifier);
			}

			// Stats with the dummy subtype take their names from script language entries, and all
			// others take them from server entries.
			if (stat.Subtype == "dummy")
			{
				AddBuff(LanguageContext.GetScriptLanguageEntry(stat.GetName()), value, isDeadOrCaptured);
			}
			else
			{
				AddBuff(LanguageContext.GetServerLanguageEntry(stat.GetName()), value, isDeadOrCaptured);
			}
		}
	}

	/// <summary>
	/// Merges stats by subtype. The first stat of a subtype is copied into a new Stat, so the
	/// source stays unchanged, and later stats of that subtype are passed to the copy's Add.
	/// Example: two skills with the same subtype yield one row.
	/// </summary>
	private void CopyStat(List<Stat> stats, Stat stat)
	{
		var found = stats.Get(stat.Subtype);
		if (found == null)
		{
			Stat copy = new Stat("stat", stat.Subtype);
			copy.Value = stat.Value;
			copy.Modifier = stat.Modifier;
			copy.Name = stat.Name;
			stats.Add(copy);
		}
		else
		{
			found.Add(stat);
		}
	}
	
	private void SetupAttributeList(bool isDeadOrCaptured)
	{
		// Attributes come from the current hero, falling back to the hero captured by an enemy.
		Hero heroModel = Player.GetCurrentHero();

		if (heroModel == null)
		{
			Player hero = Player.GetCurrentPlayer();
			heroModel = hero.GetHeroCapturedByEnemy();
		}

		AddHeader(LanguageContext.GetScriptLanguageEntry("attributes_label"));
		AddAttribute(LanguageContext.GetScriptLanguageEntry("attack_stat_caps_text").FirstLetterUpperCase(), heroModel.GetAttack(), isDeadOrCaptured);
		AddAttribute(LanguageContext.GetScriptLanguageEntry("defense_stat_caps_text").FirstLetterUpperCase(), heroModel.GetDefense(), isDeadOrCaptured);
		AddAttribute(LanguageContext.GetScriptLanguageEntry("health_stat_caps_text").FirstLetterUpperCase(), heroModel.GetHealth(), isDeadOrCaptured);
		AddAttribute(LanguageContext.GetScriptLanguageEntry("speed_stat_caps_text").FirstLetterUpperCase(), heroModel.GetSpeed(), isDeadOrCaptured);
		AddAttribute(LanguageContext.GetScriptLanguageEntry("power_stat_caps_text").FirstLetterUpperCase(), heroModel.GetPower(), isDeadOrCaptured);
		AddAttribute(LanguageContext.GetScriptLanguageEntry("invader_attack_stat_caps_text").FirstLetterUpperCase(), heroModel.GetMonsterAttack(), isDeadOrCaptured);
	}


    private void AddHeader(string name)
    {
        GameObject newPanel = CreateStatPanel(prefabHeaderComponent, statPanelOffset);
        ComponentPanelHeroStatHeader statComponent = newPanel.GetComponent<ComponentPanelHeroStatHeader>();

		statComponent.Init(name);
		listObjects.Add(newPanel);
	}
	
	private void AddBuff(string name, string value, bool isDead)
	{
		GameObject newPanel = CreateStatPanel(prefabComponent, statPanelOffset);
		ComponentPanelHeroStat statComponent = newPanel.GetComponent<ComponentPanelHeroStat>();
		
		statComponent.Init(name, value, isDead);
		listObjects.Add(newPanel);
	}

	private void AddAttribute(string name, float value, bool isDead)
	{
		GameObject newPanel = CreateStatPanel(prefabComponent, statPanelOffset);
		ComponentPanelHeroStat statComponent = newPanel.GetComponent<ComponentPanelHeroStat>();
		string valueText = value.ToString();

		statComponent.Init(name, valueText, isDead);
		listObjects.Add(newPanel);
	}
	
	private GameObject CreateStatPanel(GameObject prefab, Transform offset)
	{
		GameObject instance = Instantiate(prefab);
		// SetParent keeps the world position by default, so the local scale is reset to one after
		// parenting to keep the row at its prefab size.
		instance.transform.SetParent(offset);
		instance.transform.localScale = Vector3.one;
		listObjects.Add(instance);

		return instance;
	}
}
