/*
 * Fills a scrolling table for a hero skill with a single stat column, labelled from a chosen
 * player display stat, and one row per skill level. PopulateInfoPanel looks up the skill on the
 * current hero or falls back to its mold, then FindStats writes the header and builds the rows
 * from the first stat of each level. OnEnable scrolls near the hero's present level after the
 * frame ends, and OnDisable destroys the rows.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class HeroExtendedInfoPanelSingle : WindowPanel
{
	public Text headerPanelLabel;

	public Text[] dataFieldLabels;

	public Transform scrollView;

	public ScrollRect scrollRect;

	public GameObject scrollingElement;

	public Text skillDescription;

	public Image skillBackground;

	public Image skillIcon;

	protected List<string> statNames;

	protected List<GameObject> scrollElements;

	/// <summary>
	/// Kept from PopulateInfoPanel so SnapScrollRect can read the level and maximum level.
	/// </summary>
	private HeroSkill heroSkill;

	/// <summary>
	/// The displayPlayerStat only chooses the column header; the row values always come from each
	/// level's first stat.
	/// </summary>
	public virtual void PopulateInfoPanel(HeroSkillType heroSkillType, PlayerDisplayStatsType displayPlayerStat)
	{
		scrollElements = new List<GameObject>();
		string skillNameFromMold = LanguageContextHelper.GetSkillNameFromMold(heroSkillType);
		headerPanelLabel.text = LanguageContext.GetScriptLanguageEntry("extended_info_text") + skillNameFromMold;
		skillDescription.text = "<color=#C3CEE6>[" + skillNameFromMold + "]</color> " + GameScene.GetHeroDescription(heroSkillType);
		string heroSkillSubtype = EnumUtils.GetHeroSkillSubtype(heroSkillType);
		Hero currentHero = Player.GetCurrentHero();
		heroSkill = currentHero.GetSkills().Get(heroSkillSubtype);
		if (heroSkill == null)
		{
			heroSkill = (HeroSkill)MoldManager.Get().GetMold<HeroSkillMold>(EnumUtils.GetHeroSkillSubtype(heroSkillType));
		}
		if (heroSkill.Levels != null)
		{
			FindStats(heroSkill, scrollingElement, displayPlayerStat);
		}
	}

	/// <summary>
	/// Rows start at level index 1, skipping index 0, and are colored by parity; a level with a
	/// null stat list gets no row.
	/// </summary>
	protected virtual void FindStats(HeroSkill heroSkill, GameObject scrollElement, PlayerDisplayStatsType displayPlayerStat)
	{
		SetupStatName(displayPlayerStat);
		for (int i = 1; i < heroSkill.Levels.Count; i++)
		{
			HeroSkillLevel heroSkillLevel = (HeroSkillLevel)heroSkill.GetLevelAt(i);
			List<Stat> stats = heroSkillLevel.GetStats();
			if (stats != null)
			{
				GameObject rowObject = UnityUtils.InstantiateFromPrefab(scrollElement, scrollView);
				ScrollElement rowElement = rowObject.GetComponent<ScrollElement>();
				scrollElements.Add(rowObject);
				if (i % 2 == 0)
				{
					rowObject.GetComponent<Image>().color = TextUtils.evenColor;
				}
				else
				{
					rowObject.GetComponent<Image>().color = TextUtils.oddColor;
				}
				rowElement.levelField.text = i.ToString();
				// A positive value is shown as a number, else a positive modifier as a signed
				// percentage, else "-"; e.g. value 0 and modifier 0.1 shows the modifier as a
				// percentage.
				if (stats[0].Value > 0.0)
				{
					rowElement.dataFields[0].text = stats[0].Value.ToString();
				}
				else if (stats[0].Modifier > 0.0)
				{
					rowElement.dataFields[0].text = CostUtils.DisplayModifierAsSignedPercentage(stats[0].Modifier);
				}
				else
				{
					rowElement.dataFields[0].text = "-";
				}
				// Marks the row matching the skill's present level when the prefab has that image.
				if (rowElement.atLevelImage != null && heroSkill.Level == i)
				{
					rowElement.atLevelImage.gameObject.SetActive(true);
				}
			}
		}
	}

	private void SetupStatName(PlayerDisplayStatsType displayPlayerStat)
	{
		dataFieldLabels[0].text = GameScene.GetDisplayDescription(displayPlayerStat);
	}

	public void OnExtendedInfoButtonBackClick()
	{
		ActivityManager.Back();
	}

	public void OnEnable()
	{
		StartCoroutine(SnapScrollRect());
	}

	/// <summary>
	/// For level 4 of a maximum 7, the fraction is (4-1)/(7-1)=0.5 and y becomes 0.5; levels 2 and
	/// below scroll to the top.
	/// </summary>
	private IEnumerator SnapScrollRect()
	{
		yield return UnityUtils.WaitEndOfFrame;
		int currentLevel = 0;
		if (heroSkill != null)
		{
			currentLevel = heroSkill.Level;
		}
		if (scrollRect != null && currentLevel > 2)
		{
			float levelFraction = (currentLevel - 1f) / (heroSkill.GetMaxLevel() - 1f);
			scrollRect.normalizedPosition = new Vector2
			{
				y = 1f - levelFraction
			};
		}
		else
		{
			scrollRect.normalizedPosition = Vector2.one;
		}
	}

	/// <summary>
	/// Rows are destroyed and the list emptied so each populate builds a fresh table.
	/// </summary>
	public void OnDisable()
	{
		base.gameObject.SetActive(false);
		for (int i = 0; i < scrollElements.Count; i++)
		{
			Object.Destroy(scrollElements[i]);
		}
		scrollElements.Clear();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
