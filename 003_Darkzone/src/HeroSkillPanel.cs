/*
 * Drives the hero skill tree screen for one skill category. Skill buttons register themselves
 * through RegisterButton, and clicking one makes it the selection and fills the bottom panel with
 * its icon, name, description, level and point buttons. Spending points validates the upgrade
 * through HeroUtils and runs a HeroSkillLevelUpTask. The resulting HeroSkillPointSpent event then
 * refreshes the point count, every button's state and the selected skill's panel. Button states
 * set by ShowRequirements decide which bottom-panel layout is used, so they must be refreshed
 * before the panel is redrawn. Hero events such as death or capture close the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using MeltaTro.Localization;
using BelsaNex.ClientUnity.Activity.Panel;

public class HeroSkillPanel : WindowPanel
{
	/// <summary>
	/// Available and spent skill points are read for this category only.
	/// </summary>
	public HeroSkillCategoryType skillCategory;
	public GameObject bottomPanelIdle;
	public GameObject bottomPanelSelected;
	public Image selectedSkillBorder;
	public Image selectedSkillImage;
	public Image selectedPadlock;
	public Text selectedSkillName;
	public Image maxLevelStar;
	public Text selectedHeroLevel;
	
	public Text selectSkillDescription;
	
	public HeroPanelIconResources itemResources;
	
	public Text remainingSkillPoints;
	/// <summary>
	/// Set by OnButtonClick; AddPoints, OnAddMaxPointsClick and the extended info view all act on
	/// this type.
	/// </summary>
	private HeroSkillType selectedHeroSkillType;
	/// <summary>
	/// The highlighted button; null means nothing is selected and the idle bottom panel is shown.
	/// </summary>
	private HeroSkillButton theSelectedHeroButton;

	public Sprite activeButtonSprite;
	public Sprite inactiveButtonSprite;

	public Button selectedPanelAdd1PointButton;
	public Button selectedPanelAddMaxPointButton;

	public Button extendedInfoButton;
	public GameObject extendedInfoPanel;

	public Button skillResetButton;
	public HeroSkillResetPanel resetPanel;

	/// <summary>
	/// Keyed by skill type; ShowRequirements walks it to restyle every registered button.
	/// </summary>
	protected Dictionary<HeroSkillType, Button> heroButtonDictionary = new Dictionary<HeroSkillType, Button>();

	/// <summary>
	/// Unity runs OnEnable before Start on the first activation, so the refresh calls here repeat
	/// that work once; the click listeners are added only here, so each is attached once per panel.
	/// </summary>
	public void Start()
	{
		selectedPanelAdd1PointButton.onClick.AddListener(() => AddPoints(1, true));
		selectedPanelAddMaxPointButton.onClick.AddListener(() => OnAddMaxPointsClick());

		extendedInfoButton.onClick.AddListener(() => OnShowHeroSkillExtendedInfoClick());
		skillResetButton.onClick.AddListener(OnResetClick);

		ShowRequirements();
		setBottomPanelIdle();
		UpdateRemainingSkillPoints();
	}


	/// <summary>
	/// Also called directly by the reset panel after a reset, so it must be safe to run while
	/// already enabled; handlers are removed before being subscribed, so each stays attached once.
	/// </summary>
	public void OnEnable() 
	{
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroEvent -= OnHeroEvent;
			playerEvents.HeroEvent += OnHeroEvent;
			playerEvents.HeroSkillEvent -= OnHeroSkillEvent;
			playerEvents.HeroSkillEvent += OnHeroSkillEvent;
		}

		// Each time the panel opens, it starts with the idle bottom panel and re-reads points and
		// button states from the current hero.
		setBottomPanelIdle();
		ShowRequirements();
		UpdateRemainingSkillPoints();
		UpdateResetButton();
	}

	private void OnHeroEvent(object sender, EventArgs e)
	{
		HeroEventArgs args = e as HeroEventArgs;
		if (args == null) 
		{
			return;
		}

		// Any of these changes to the hero closes this screen by going back one activity; other
		// hero event types are ignored.
		switch (args.EventType)
		{
			case HeroEventArgs.HeroEventType.Rename:
			case HeroEventArgs.HeroEventType.Executed:
			case HeroEventArgs.HeroEventType.Died:
			case HeroEventArgs.HeroEventType.Revived:
			case HeroEventArgs.HeroEventType.Captured:
			case HeroEventArgs.HeroEventType.Released:
			case HeroEventArgs.HeroEventType.Rescued:
				ActivityManager.Back();
				break;
		}
	}

	/// <summary>
	/// Unsubscribes from both events so a hidden panel does not react to skill or hero changes.
	/// </summary>
	public void OnDisable() 
	{
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroSkillEvent -= this.OnHeroSkillEvent;
			playerEvents.HeroEvent -= this.OnHeroEvent;
		}
	}

	/// <summary>
	/// The bottom panel is redrawn only when a skill is selected; args is not
	/// null-checked.
	/// </summary>
	private void OnHeroSkillEvent(object sender, EventArgs e)
	{
		HeroSkillEventArgs args = e as HeroSkillEventArgs;
		switch (args.EventType)
		{
			case HeroSkillEventType.HeroSkillPointSpent:
				UpdateRemainingSkillPoints();
				// Order matters here: ShowRequirements updates each button's state first, because
				// handleUpdatedBottomPanel picks the bottom-panel layout from that state, and
				// MakeSelected then reapplies the selection on the same button.
				ShowRequirements();
				if (theSelectedHeroButton != null)
				{
					handleUpdatedBottomPanel(theSelectedHeroButton.GetComponent<HeroSkillButton>().GetHeroSkillType(), theSelectedHeroButton.GetComponent<HeroSkillButton>());
					theSelectedHeroButton.MakeSelected();
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Returns false without any sound for a quantity of zero or less, which OnAddMaxPointsClick
	/// produces when no points or no levels are left. Otherwise the selected type is validated. A
	/// failing result or a failed task plays the error sound when playSound is set and returns
	/// false, while success plays the point-up sound.
	/// </summary>
	private bool AddPoints(int quantity, bool playSound)
	{
		if (quantity <= 0) 
		{
			return false;
		}

		HeroSkillValidationResult result = HeroUtils.ValidateUpgrade(selectedHeroSkillType);

		if (result == HeroSkillValidationResult.UpgradeLevelReached
			|| result == HeroSkillValidationResult.RequirementsNotMet
			|| result == HeroSkillValidationResult.NotEnoughSkillPoints
		)
		{
			if (playSound)
			{
				SoundManager.instance.PlayErrorSFX();
			}

			return false;
		}

		if (result == HeroSkillValidationResult.Valid)
		{
			Player player = Player.GetCurrentPlayer();
			Hero hero = player.GetHero();
			HeroSkill skill = hero.GetSkills().Get(EnumUtils.GetHeroSkillSubtype(selectedHeroSkillType));

			// A hero that has never learned this skill has no HeroSkill entry, so the task is
			// built from the skill subtype instead of an existing skill.
			if (skill == null)
			{
				BaseTask task = CreateHeroLevelTask(skill, quantity);
				if (!task.Execute())
				{
					LogUtils.LogWarning("Failed to levelup: " + selectedHeroSkillType);

					if(playSound)
					{
						SoundManager.instance.PlayErrorSFX();
					}

					return false;
				}
			}
			else
			{
				// Only a skill below its maximum level gets a level-up task.
				if (skill.Level < skill.GetMaxLevel())
				{
					BaseTask task = CreateHeroLevelTask(skill, quantity);
					if (!task.Execute())
					{
						LogUtils.LogWarning("Failed to levelup: " + skill.Name);

						if(playSound)
						{
							SoundManager.instance.PlayErrorSFX();
						}

						return false;
					}
				}
			}
		}

		if (playSound)
		{
			SoundManager.instance.PlayHeroPointUpSFX();
		}
		
		return true;
	}

	/// <summary>
	/// Spends as many points as both the remaining levels and the available points allow. For
	/// example, a skill with 5 levels at level 2 and 10 available points gives min(3, 10) = 3, and
	/// 1 available point gives 1. With no points it passes 0, and AddPoints returns false silently.
	/// </summary>
	private void OnAddMaxPointsClick()
	{
		Player localPlayer = Player.GetCurrentPlayer();
		Hero localPlayerHero = localPlayer.GetHero();
		HeroSkill skill = localPlayerHero.GetSkills().Get(EnumUtils.GetHeroSkillSubtype(selectedHeroSkillType));
		int availablePoints = localPlayerHero.GetAvailableSkillPoints(skillCategory);	
		int currentSkillLevel = 0;

		if (skill != null)
		{
			currentSkillLevel = skill.Level;
		}

		int numberOfSkillLevels = HeroUtils.NumberOfLevelsInSkill(selectedHeroSkillType);
		int potentialIncrease = numberOfSkillLevels - currentSkillLevel;
		int increasesToMake = Math.Min(potentialIncrease, availablePoints);

		AddPoints(increasesToMake, true);		
	}

	/// <summary>
	/// Picks the task constructor: an existing skill is passed directly, while a missing one is
	/// identified by the subtype of selectedHeroSkillType.
	/// </summary>
	private BaseTask CreateHeroLevelTask(HeroSkill skill, int skillPointsQuantity)
	{
		Player localPlayer = Player.GetCurrentPlayer();
		Hero localPlayerHero = localPlayer.GetHero();

		if (skill != null)
		{
			return new HeroSkillLevelUpTask(localPlayerHero, skill, skillPointsQuantity);
		}

		return new HeroSkillLevelUpTask(localPlayerHero, null, EnumUtils.GetHeroSkillSubtype(selectedHeroSkillType), skillPointsQuantity);
	}


	/// <summary>
	/// Both point buttons are restyled from the point count alone here; the SetBottomPanel methods
	/// may then force them inactive for the selected skill's state.
	/// </summary>
	private void UpdateRemainingSkillPoints()
	{
		Player localPlayer = Player.GetCurrentPlayer();
		Hero localPlayerHero = localPlayer.GetHero();

		int availablePoints = localPlayerHero.GetAvailableSkillPoints(skillCategory);

		remainingSkillPoints.text = availablePoints.ToString();

		UpdateButton(selectedPanelAdd1PointButton, false);
		UpdateButton(selectedPanelAddMaxPointButton, false);

		// The reset button is re-evaluated here only while it is not interactable.
		if (!skillResetButton.interactable)
		{
			UpdateResetButton();
		}
	}	

	/// <summary>
	/// A button becomes inactive when the category has no available points or forceInactive is set:
	/// it gets the inactive sprite and text color and takes no clicks. Otherwise it is active with
	/// white text.
	/// </summary>
	private void UpdateButton(Button theButton, bool forceInactive)
	{
		Player localPlayer = Player.GetCurrentPlayer();
		Hero localPlayerHero = localPlayer.GetHero();

		int availablePoints = localPlayerHero.GetAvailableSkillPoints(skillCategory);

		theButton.GetComponent<Image>().sprite = (availablePoints <= 0 || forceInactive ? inactiveButtonSprite : activeButtonSprite);
		theButton.GetComponentInChildren<Text>().color = (availablePoints <= 0 || forceInactive? TextUtils.inactiveColor : Color.white);
		theButton.interactable = (availablePoints <= 0 || forceInactive? false : true);
	}

	public void ShowRequirements()
	{
		foreach(KeyValuePair<HeroSkillType, Button> entry in heroButtonDictionary)
		{
			ShowSingleRequirements(entry.Key, entry.Value.GetComponent<HeroSkillButton>());
		}
	}

	/// <summary>
	/// Maps the validation result to a button state. Level reached shows max level, not enough
	/// points shows unavailable, unmet requirements or an error show locked, and any other result
	/// shows available. The level text reads current/total, such as 3/5 for a skill at level 3 of
	/// 5, or 0/5 when the hero has no entry for the skill.
	/// </summary>
	public void ShowSingleRequirements(HeroSkillType heroSkillType, HeroSkillButton buttonObject)
	{
		
		var result = HeroUtils.ValidateUpgrade(heroSkillType);
		
		string dataKey = EnumUtils.GetHeroSkillSubtype(heroSkillType);
        Hero hero = Player.GetCurrentHero();
		HeroSkill skill = hero.GetSkills().Get(dataKey);

		if (result == HeroSkillValidationResult.UpgradeLevelReached)
		{
			//Light up box
			buttonObject.MakeMaxLevel();
		}
		else if (result == HeroSkillValidationResult.NotEnoughSkillPoints)
		{
			buttonObject.MakeUnavailable();
		}
		else if (result == HeroSkillValidationResult.RequirementsNotMet|| result == HeroSkillValidationResult.Error)
		{
			buttonObject.MakeLocked();
		}
		else
		{
			buttonObject.MakeAvailable();
		}

		if (buttonObject.skillLevelText != null)
		{
			string numberOfLevels = HeroUtils.NumberOfLevelsInSkill(heroSkillType).ToString();

			if (skill != null)
			{
				string currentLevel = skill.Level.ToString();
				buttonObject.skillLevelText.text = currentLevel + "/" + numberOfLevels ;
			}
			else
			{
				buttonObject.skillLevelText.text = "0/"	+ numberOfLevels;
			}

		}
	}

	/// <summary>
	/// The duplicate check compares buttons, not skill types; a second button for an already
	/// registered skill type makes Dictionary.Add throw.
	/// </summary>
	public void RegisterButton(Button button, HeroSkillType heroSkillType)
	{

		//Warn if the button is already registered
		if(heroButtonDictionary.ContainsValue(button))
		{
			LogUtils.LogWarning("Duplicate hero skill: " + heroSkillType + " on button: " + button.name);
			return;
		}

		button.onClick.AddListener(() => OnButtonClick(heroSkillType, button.GetComponent<HeroSkillButton>()));

		heroButtonDictionary.Add(heroSkillType, button);

	}

	/// <summary>
	/// Records the selection first, because the bottom-panel helpers and AddPoints read
	/// selectedHeroSkillType.
	/// </summary>
	public void OnButtonClick(HeroSkillType heroSkillType, HeroSkillButton buttonScript)
	{
		selectedHeroSkillType = heroSkillType;
		selectedStatus(buttonScript);
		setBottomPanelSelected();
		handleUpdatedBottomPanel(heroSkillType,  buttonScript);
		
	}

	public void handleUpdatedBottomPanel(HeroSkillType heroSkillType, HeroSkillButton buttonScript)
	{

		selectedSkillImage.sprite = buttonScript.skillIcon.sprite;

		string buttonName = LanguageContextHelper.GetSkillNameFromMold(heroSkillType);

		selectSkillDescription.text = GameScene.GetHeroDescription(heroSkillType);

		Player localPlayer = Player.GetCurrentPlayer();
		Hero localPlayerHero = localPlayer.GetHero();
		HeroSkill skill = localPlayerHero.GetSkills().Get(EnumUtils.GetHeroSkillSubtype(heroSkillType));

		// The level line appears only once the skill has at least one level, such as 2/5; a
		// missing skill or level 0 hides it.
		if (skill != null)
		{
			int skillLevel = skill.Level;
			if(skillLevel > 0)
			{
				selectedHeroLevel.gameObject.SetActive(true);
				selectedHeroLevel.text = skillLevel + "/" + skill.GetMaxLevel();
			}
			else
			{
				selectedHeroLevel.gameObject.SetActive(false);
			}
		}
		else
		{
			selectedHeroLevel.gameObject.SetActive(false);
		}


		selectedSkillImage.sprite = buttonScript.skillIcon.sprite;
		selectedSkillName.text = buttonName;
		selectSkillDescription.text = GameScene.GetHeroDescription(heroSkillType);
		
		// The layout follows the state ShowSingleRequirements last gave the button, not a fresh
		// validation.
		switch (buttonScript.GetButtonState())
		{
			case HeroSkillButton.ButtonState.Available:
				SetBottomPanelAvailable(heroSkillType);
				break;

			case HeroSkillButton.ButtonState.Unavailable:
				SetBottomPanelUnavailable(heroSkillType);
				break;

			case HeroSkillButton.ButtonState.MaxLearned:
				SetBottomPanelMaxLearned(heroSkillType);
				break;

			case HeroSkillButton.ButtonState.Locked:
				SetBottomPanelLocked(heroSkillType);
				break;
		}
	}


    /// <summary>
    /// All four layouts show the border and icon; they differ in the padlock, the max-level star
    /// and whether the point buttons are visible or forced inactive.
    /// </summary>
    public void SetBottomPanelAvailable(HeroSkillType heroSkillType)
	{
		selectedSkillBorder.gameObject.SetActive(true);
		selectedSkillImage.gameObject.SetActive(true);
        selectedPadlock.gameObject.SetActive(false);
		maxLevelStar.gameObject.SetActive(false);
		
		selectedPanelAdd1PointButton.gameObject.SetActive(true);
		UpdateButton(selectedPanelAdd1PointButton, false);

		selectedPanelAddMaxPointButton.gameObject.SetActive(true);
		UpdateButton(selectedPanelAddMaxPointButton, false);
	}

	public void SetBottomPanelUnavailable(HeroSkillType heroSkillType)
	{
		selectedSkillBorder.gameObject.SetActive(true);
        selectedSkillImage.gameObject.SetActive(true);
        selectedPadlock.gameObject.SetActive(false);
		maxLevelStar.gameObject.SetActive(false);

		selectedPanelAdd1PointButton.gameObject.SetActive(true);
		UpdateButton(selectedPanelAdd1PointButton, true);

		selectedPanelAddMaxPointButton.gameObject.SetActive(true);
		UpdateButton(selectedPanelAddMaxPointButton, true);
	}

	/// <summary>
	/// A fully learned skill hides both point buttons instead of disabling them.
	/// </summary>
	public void SetBottomPanelMaxLearned(HeroSkillType heroSkillType)
	{
		selectedSkillBorder.gameObject.SetActive(true);
		selectedSkillImage.gameObject.SetActive(true);
        selectedPadlock.gameObject.SetActive(false);
		maxLevelStar.gameObject.SetActive(true);

		selectedPanelAdd1PointButton.gameObject.SetActive(false);
		selectedPanelAddMaxPointButton.gameObject.SetActive(false);
	}

	public void SetBottomPanelLocked(HeroSkillType heroSkillType)
	{
		selectedSkillBorder.gameObject.SetActive(true);
		selectedSkillImage.gameObject.SetActive(true);
        selectedPadlock.gameObject.SetActive(true);
		maxLevelStar.gameObject.SetActive(false);

		selectedPanelAdd1PointButton.gameObject.SetActive(true);
		UpdateButton(selectedPanelAdd1PointButton, true);

		selectedPanelAddMaxPointButton.gameObject.SetActive(true);
		UpdateButton(selectedPanelAddMaxPointButton, true);
	}

	/// <summary>
	/// Passes the points spent in this category to the reset panel before showing it, so Init can
	/// display them and choose the reset item for the category.
	/// </summary>
	public void OnResetClick()
	{
		Hero hero = Player.GetCurrentHero();
		int skillPointsSpent = hero.CalculateSkillPointsSpent(skillCategory);
		resetPanel.Init(skillPointsSpent, skillCategory);
		ActivityManager.Show(resetPanel, PanelType.Static);
	}

	public void UpdateResetButton()
	{
		Hero hero = Player.GetCurrentHero();
		int skillPointsSpent = hero.CalculateSkillPointsSpent(skillCategory);

		// With no points spent there is nothing to reset, so the button takes the disabled style.
		if (skillPointsSpent <= 0)
		{
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, skillResetButton);			
		}
		else
		{
			ButtonUtils.ChangeButtonType(ButtonType.PrimaryActiveSmall, skillResetButton);
		}
	}

	/// <summary>
	/// Needs a selected skill, since it reads theSelectedHeroButton. An empty stats type opens
	/// HeroExtendedInfoPanel for the skill; any other stats type opens HeroExtendedInfoPanelSingle
	/// with that type.
	/// </summary>
	public void OnShowHeroSkillExtendedInfoClick()
	{
		UIController uiController = UIController.GetUIController();

		if (theSelectedHeroButton.GetPlayerDisplayerStatsType() == PlayerDisplayStatsType.empty)
		{ 
			GameObject parentReference = uiController.extendedInfoContainer.GetHeroPanel();
			HeroExtendedInfoPanel extendedInfoScript = parentReference.GetComponent<HeroExtendedInfoPanel>();

			if (extendedInfoScript == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}

			extendedInfoScript.PopulateInfoPanel(selectedHeroSkillType);
			ActivityManager.Show(extendedInfoScript, PanelType.Static);

		}
		else
		{
			GameObject parentReference = uiController.extendedInfoContainer.GetHeroPanelSingle();
			HeroExtendedInfoPanelSingle extendedInfoScript = parentReference.GetComponent<HeroExtendedInfoPanelSingle>();

			if (extendedInfoScript == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}

			extendedInfoScript.PopulateInfoPanel(selectedHeroSkillType, theSelectedHeroButton.GetPlayerDisplayerStatsType());
			ActivityManager.Show(extendedInfoScript, PanelType.Static);
		}
	}

	/// <summary>
	/// Deselects the previous button before storing the new one; passing null, as the background
	/// click does, clears the selection and returns the bottom panel to idle.
	/// </summary>
	public void selectedStatus(HeroSkillButton button)
	{
		if (theSelectedHeroButton != null)
		{
			HeroSkillButton buttonScript = theSelectedHeroButton.GetComponent<HeroSkillButton>();
			buttonScript.MakeDeselected();
		}

		theSelectedHeroButton = button;

		if (theSelectedHeroButton != null)
		{
			theSelectedHeroButton.MakeSelected();
		}
		else
		{
			setBottomPanelIdle();
		}
    }


    // Panel setting Functionality
    #region

    private void setBottomPanelIdle()
    {
        bottomPanelIdle.gameObject.SetActive(true);
        bottomPanelSelected.gameObject.SetActive(false);
    }

    private void setBottomPanelSelected()
    {
        bottomPanelIdle.SetActive(false);
        bottomPanelSelected.SetActive(true);
    }

    public void OnBackGroundButtonClick()
	{
		selectedStatus(null);
	}

    public void OnBackButton()
	{
		ActivityManager.Back();
	}

    public override bool BlockInput()
    {
        return true;
    }
    #endregion
}
