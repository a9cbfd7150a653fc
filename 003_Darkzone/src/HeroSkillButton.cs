/*
 * Drives one node of a hero skill tree. Init stores the skill type and picks the general or
 * invader skill panel by category, then registers the button with that panel and asks it to show
 * this skill's requirements. Each Make method sets one of four states and restyles the star,
 * padlock, level badge, tint, background and connector links to match. MakeSelected and
 * MakeDeselected read the stored state to add or remove a corner overlay and resize the node.
 * GetPlayerDisplayerStatsType maps the skill to the stat it affects.
 */
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class HeroSkillButton : MonoBehaviour
{
	private HeroSkillPanel panel;
	private HeroSkillType heroSkillType;
	public Image maxedSkillStar;
	public Image background;
	public Image padlockImage;

	public Image theLevelLabelImage;
	public Text skillLevelText;
	public Image skillIcon;
	public Image selectedHighlight;

	public enum ButtonState{ Available, Unavailable, MaxLearned, Locked };

	public GameObject cornersPrefab;

	private GameObject corners;

	private ButtonState state;

    /// <summary>
    /// Connector images leading to this node; may be null, which each Make method checks before
    /// restyling them.
    /// </summary>
    private Image[] links;

	public void Init(HeroSkillType heroSkillType, HeroSkillCategoryType heroSkillCategoryType, Image[] links)
	{
		this.heroSkillType = heroSkillType;
	    this.links = links;
		var uiController = UIController.GetUIController ();
		// Which panel is used depends on the category: General skills go to heroSkillPanel and
		// every other category goes to heroInvaderSkillPanel.
		this.panel = heroSkillCategoryType == HeroSkillCategoryType.General ? uiController.mainHudPanel.heroPanel.heroSkillPanel : uiController.mainHudPanel.heroPanel.heroInvaderSkillPanel;

        skillIcon.sprite = SpriteUtils.GetSprite(heroSkillType);

		// With no panel, the button is never registered, and state stays at its default,
		// Available, with no styling applied.
		if (this.panel != null)
		{
			panel.RegisterButton(GetComponent<Button>(), heroSkillType);
			panel.ShowSingleRequirements(heroSkillType, this);
		}
	}

	public GameObject GetCorners()
	{
		return corners;
	}

	public void MakeAvailable()
	{
		state = ButtonState.Available;

		// Each Make method sets the elements it owns explicitly, so switching between states in
		// any order gives a consistent look. Available shows white tint and learnable links.
		maxedSkillStar.gameObject.SetActive(false);
		padlockImage.gameObject.SetActive(false);
		theLevelLabelImage.gameObject.SetActive(true);
		theLevelLabelImage.sprite = ResourceManager.GetResearchUIResource("research_level_learned");
		skillLevelText.color = Color.white;
		skillIcon.color = Color.white;
		background.sprite = ResourceManager.GetResearchUIResource("hero_skill_bg_available");
	    if (links != null)
	    {
	        foreach (var image in links)
	        {
	            image.sprite = ResourceManager.GetResearchUIResource("research_link_learnable");
	        }
	    }
	}

	/// <summary>
	/// Unavailable and Locked both grey out the icon; only Locked also shows the padlock and the
	/// unlearned level badge.
	/// </summary>
	public void MakeUnavailable()
	{
		state = ButtonState.Unavailable;

		maxedSkillStar.gameObject.SetActive(false);
		padlockImage.gameObject.SetActive(false);
		theLevelLabelImage.gameObject.SetActive(true);
		theLevelLabelImage.sprite = ResourceManager.GetResearchUIResource("research_level_learned");
		skillLevelText.color = TextUtils.inactiveColor;
		skillIcon.color = TextUtils.inactiveColor;
		background.sprite = ResourceManager.GetResearchUIResource("hero_skill_bg_unavailable");
	    if (links != null)
	    {
	        foreach (var image in links)
	        {
	            image.sprite = ResourceManager.GetResearchUIResource("research_link_unlearned");
	        }
	    }
	}

	public void MakeLocked()
	{
		state = ButtonState.Locked;

		maxedSkillStar.gameObject.SetActive(false);
		padlockImage.gameObject.SetActive(true);
		theLevelLabelImage.gameObject.SetActive(true);
		theLevelLabelImage.sprite = ResourceManager.GetResearchUIResource("research_level_unlearned");
		skillLevelText.color = TextUtils.inactiveColor;
		skillIcon.color = TextUtils.inactiveColor;
		background.sprite = ResourceManager.GetResearchUIResource("hero_skill_bg_locked");
	    if (links != null)
	    {
	        foreach (var image in links)
	        {
	            image.sprite = ResourceManager.GetResearchUIResource("research_link_unlearned");
	        }
	    }
	}

	public void MakeMaxLevel()
	{
		state = ButtonState.MaxLearned;

		// Max level hides the level badge and shows the star; skillLevelText colour is left as the
		// previous state set it.
		maxedSkillStar.gameObject.SetActive(true);
		padlockImage.gameObject.SetActive(false);
		theLevelLabelImage.gameObject.SetActive(false);
		skillIcon.color = Color.white;
		background.sprite = ResourceManager.GetResearchUIResource("hero_skill_bg_maxed");
	    if (links != null)
	    {
	        foreach (var image in links)
	        {
	            image.sprite = ResourceManager.GetResearchUIResource("research_link_learnable");
	        }
	    }
	}

	private void SelectBase()
	{
		// An existing overlay is destroyed first, so selecting twice leaves only one corners
		// object.
		if (corners != null)
		{
			Destroy(corners);
			corners = null;
		}
		corners = UnityUtils.Instantiate2D(cornersPrefab, gameObject);
		selectedHighlight.gameObject.SetActive(true);
		// Selected nodes grow to 140 by 140; deselecting restores 130 by 130.
		GetComponent<RectTransform>().sizeDelta = new Vector2(140, 140);
	}

	private void DeselectBase()
	{
		Destroy(corners);
		corners = null;
		selectedHighlight.gameObject.SetActive(false);
		GetComponent<RectTransform>().sizeDelta = new Vector2(130, 130);
	}

	private void SelectAvailable()
	{
		SelectBase();
	}

	private void DeselectLearnable()
	{
		DeselectBase();
	}

	private void SelectLocked()
	{
		SelectBase();
	}
	private void DeselectLocked()
	{
		DeselectBase();
	}

	public void MakeSelected()
	{
		// Every branch ends in SelectBase, directly or through a wrapper, so selection looks the
		// same in all four states.
		switch (state)
		{
			case ButtonState.Unavailable:
				SelectBase();
				break;
			case ButtonState.Available:
				SelectAvailable();
				break;
			case ButtonState.MaxLearned:
				SelectBase();
				break;
			default:
				SelectLocked();
				break;
		}
	}

	public void MakeDeselected()
	{
		// As with selection, every branch ends in DeselectBase.
		switch (state)
		{
			case ButtonState.Unavailable:
				DeselectBase();
				break;
			case ButtonState.Available:
				DeselectLearnable();
				break;
			case ButtonState.MaxLearned:
				DeselectBase();
				break;
			default:
				DeselectLocked();
				break;
		}
	}

	public PlayerDisplayStatsType GetPlayerDisplayerStatsType()
	{
		// Both levels of a paired skill map to the same stat, so speed_1 and speed_2 both give
		// hero_speed. Types not listed give empty.
		switch (heroSkillType)
		{
			case HeroSkillType.troop_production_1:
			case HeroSkillType.troop_production_2:
				return PlayerDisplayStatsType.troop_production_speed;
			case HeroSkillType.factory_production_1:
			case HeroSkillType.factory_production_2:
				return PlayerDisplayStatsType.factory_production_speed;
			case HeroSkillType.defense_production_1:
			case HeroSkillType.defense_production_2:
				return PlayerDisplayStatsType.defense_production_speed;
			case HeroSkillType.defense_effectiveness_1:
			case HeroSkillType.defense_effectiveness_2:
				return PlayerDisplayStatsType.defense_effectivness;
			case HeroSkillType.infantry_defense_1:
			case HeroSkillType.infantry_defense_2:
				return PlayerDisplayStatsType.infantry_defense;
			case HeroSkillType.vehicle_defense_1:
			case HeroSkillType.vehicle_defense_2:
				return PlayerDisplayStatsType.vehicle_defense;
			case HeroSkillType.determination:
				return PlayerDisplayStatsType.hero_determination;
			case HeroSkillType.combat_veteran:
				return PlayerDisplayStatsType.combat_veteran;
			case HeroSkillType.speed_1:
			case HeroSkillType.speed_2:
				return PlayerDisplayStatsType.hero_speed;
			default:
				return PlayerDisplayStatsType.empty;
		}
	}

	public ButtonState GetButtonState()
	{
		return state;
	}

	public HeroSkillType GetHeroSkillType()
	{
		return heroSkillType;
	}

	public void setButtonState(ButtonState state)
	{
		// Changes only the stored state, not the visuals; MakeSelected and MakeDeselected read it
		// later.
		this.state = state;
	}
}
