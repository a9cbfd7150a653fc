/*
 * Fills a scrolling table of a hero skill's stats, one row per skill level and one column per
 * distinct stat name found across the levels. PopulateInfoPanel finds the skill on the current
 * hero, or its mold when the hero lacks it, then FindStats labels the columns and builds the rows.
 * OnEnable scrolls the table near the hero's present level after the frame ends, and OnDisable
 * destroys the rows so the next populate starts from an empty table.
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

public class HeroExtendedInfoPanel : WindowPanel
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

	/// <summary>
	/// Rows built by FindStats, destroyed in OnDisable.
	/// </summary>
	protected List<GameObject> scrollElements;

	/// <summary>
	/// Kept from PopulateInfoPanel so SnapScrollRect can read the level and maximum level.
	/// </summary>
	private HeroSkill heroSkill;

	/// <summary>
	/// The skill name is wrapped in a colored bracket tag in front of the description; stat rows
	/// are only built when the skill has a level list.
	/// </summary>
	public virtual void PopulateInfoPanel(HeroSkillType heroSkillType)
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
			FindStats(heroSkill, scrollingElement);
		}
	}

	/// <summary>
	/// Column headers are only written when the number of distinct stat names equals the number of
	/// header labels; otherwise the labels keep their prior text.
	/// </summary>
	private void SetupStatNames(HeroSkill heroSkill)
	{
		IdentifyStatNames(heroSkill);
		if (statNames.Count == dataFieldLabels.Length)
		{
			for (int i = 0; i < statNames.Count; i++)
			{
				dataFieldLabels[i].text = LanguageContext.GetServerLanguageEntry(statNames[i]);
			}
		}
	}

	/// <summary>
	/// Collects each stat name once, in the order first met, scanning levels from index 1 upward;
	/// index 0 is not read.
	/// </summary>
	protected virtual void IdentifyStatNames(HeroSkill heroSkill)
	{
		statNames = new List<string>();
		for (int i = 1; i < heroSkill.Levels.Count; i++)
		{
			HeroSkillLevel heroSkillLevel = (HeroSkillLevel)heroSkill.GetLevelAt(i);
			List<Stat> stats = heroSkillLevel.GetStats();
			for (int j = 0; j < stats.Count; j++)
			{
				if (!statNames.Contains(stats[j].Name))
				{
					statNames.Add(stats[j].Name);
				}
			}
		}
	}

	/// <summary>
	/// Row i shows level i from index 1, colored by parity (even rows evenColor, odd rows
	/// oddColor); a level with a null stat list gets no row, so later rows keep their level number
	/// and color.
	/// </summary>
	protected virtual void FindStats(HeroSkill heroSkill, GameObject scrollElement)
	{
		SetupStatNames(heroSkill);
		for (int i = 1; i < heroSkill.Levels.Count; i++)
		{
			HeroSkillLevel heroSkillLevel = (HeroSkillLevel)heroSkill.GetLevelAt(i);
			List<Stat> stats = heroSkillLevel.GetStats();
			if (stats != null)
			{
				GameObject levelRowObject = UnityUtils.InstantiateFromPrefab(scrollElement, scrollView);
				ScrollElement levelRow = levelRowObject.GetComponent<ScrollElement>();
				scrollElements.Add(levelRowObject);
				if (i % 2 == 0)
				{
					levelRowObject.GetComponent<Image>().color = TextUtils.evenColor;
				}
				else
				{
					levelRowObject.GetComponent<Image>().color = TextUtils.oddColor;
				}
				levelRow.levelField.text = i.ToString();
				// Column j holds the stat named statNames[j]: a value above 0 is written as the
				// number, otherwise the stat's modifier is written as a signed percentage.
				for (int j = 0; j < statNames.Count; j++)
				{
					bool statFound = false;
					for (int k = 0; k < stats.Count; k++)
					{
						if (stats[k].Name.Equals(statNames[j]))
						{
							if (stats[k].Value > 0.0)
							{
								levelRow.dataFields[j].text = stats[k].Value.ToString();
							}
							else
							{
								levelRow.dataFields[j].text = CostUtils.DisplayModifierAsSignedPercentage(stats[k].Modifier);
							}
							statFound = true;
							break;
						}
						if (!statFound)
						{
							levelRow.dataFields[j].text = "-";
						}
					}
					// Marks the row whose level equals the skill's level, if the row prefab has
					// that image.
					if (levelRow.atLevelImage != null && heroSkill.Level == i)
					{
						levelRow.atLevelImage.gameObject.SetActive(true);
					}
				}
			}
		}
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
	/// Waiting for the end of the frame lets rows and the skill set in the same frame be in place
	/// before scrolling. For level 5 of a maximum 9, the fraction is (5-1)/(9-1)=0.5 and y becomes
	/// 0.5; levels 2 and below scroll to the top.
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
			float scrollFraction = (currentLevel - 1f) / (heroSkill.GetMaxLevel() - 1f);
			scrollRect.normalizedPosition = new Vector2
			{
				y = 1f - scrollFraction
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
