/*
 * Shows the details of the research picked on the research screen and starts learning or upgrading
 * it. SetSelected takes a ResearchButton, copies its icon, loads the name from the research mold,
 * fills the progress text and sets up the action button through SetupResearchButton. It then
 * switches the background and markers on the button state. For Unavailable and Locked it calls
 * HandleResearchRequirementsText, which asks GenerateRequirementsText to describe the first unmet
 * requirement. SetSelected stores the research type and display stat type that OnDoResearchClick
 * reads later, so a selection must happen before the button is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;

public class ResearchSelectedPanel : MonoBehaviour
{
	// Localized resources
	[Translate("Learn {0}")]
	public const string researchOneLevelReason = "research_researchsingle_level_restriction";
	[Translate("Learn {0} to Level {1}")]
	public const string researchReason = "research_research_restriction";
	[Translate("Upgrade your {0} to Level {1}")]
	public const string structureReason = "research_structure_restriction";

	public ResearchPanel panel;
	public Image selectedResearchImage;
	public Image selectedResearchIcon;
	public Text selectedResearchName;
	public Text selectedResearchRequirement;
	public Text selectedResearchDescription;
	/// <summary>
	/// SetSelected caps this element's preferred height so the description stays centered.
	/// </summary>
	public LayoutElement selectedResearchDescriptionLayout;
	public Button doResearchButton;
	public Image padlockImage;
	public Text levelProgress;

	// Max star element state
	public Image maxLevelStar;
	public Text maxLevelLabel;

	/// <summary>
	/// Set by SetSelected and read by OnDoResearchClick and the requirement helpers; it holds the
	/// enum default until the first selection.
	/// </summary>
	private ResearchType selectedResearchType;
	/// <summary>
	/// Derived from the selected type; a value of None hides the action button once the research is
	/// maxed.
	/// </summary>
	private PlayerDisplayStatsType playerDisplayStatType;
  
    public void Awake()
    {
        // Registered once per component, so every click goes through OnDoResearchClick.
        doResearchButton.onClick.AddListener(delegate { OnDoResearchClick(); });
    }
    
    public void OnDoResearchClick()
    {
		UIController controller = UIController.GetUIController();

		City home = Player.GetCurrentHome();

		Player player = Player.GetCurrentPlayer();
		String researchSubtype = EnumUtils.GetResearchSubtype(selectedResearchType);
		// A null result means the player has never learned this research.
		Research research = player.GetResearch().Get(researchSubtype);

		if(research == null)
		{
			ResearchConfirmController learningController = controller.researchConfirmController;
			// The same confirm controller serves both learning and upgrading; only the Init call
			// differs, and it is attached to the shared confirm panel before that panel is shown.
			controller.baseConfirmPanel.Controller = learningController;
			// Learning always starts at level 1 because nothing is learned yet.
			learningController.InitLearnResearch(home, selectedResearchType, 1, playerDisplayStatType);

			ActivityManager.Show(controller.baseConfirmPanel);
		}
		else if(research.GetLevel() < research.GetMaxLevel())
		{
			ResearchConfirmController upgradingController = controller.researchConfirmController;
			controller.baseConfirmPanel.Controller = upgradingController;
			upgradingController.InitUpgradeResearch(home, research, playerDisplayStatType);

			ActivityManager.Show(controller.baseConfirmPanel);
		}
		else
		{
			// Reached when the stored level is at or above the research's own max level.
			NotificationBox.Show("Research", 
				"The research is at max level", 
				NotificationStyle.Attention,
				BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Display,
				NotificationButtonStyle.DefaultButtonOk);
		}
    }
    
    public void SetSelected( ResearchButton researchButton )
    {
        // The button's sprite is reused directly, so the panel always matches the grid icon.
        selectedResearchIcon.sprite = researchButton.researchIcon.sprite;

        selectedResearchType = researchButton.GetResearchType();
        String researchSubtype = EnumUtils.GetResearchSubtype( selectedResearchType );
        // The mold supplies the server-side name key, which is translated on the next line.
        ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>("research", researchSubtype);
        string researchName = LanguageContext.GetServerLanguageEntry(mold.name);
        selectedResearchName.text = researchName;

        selectedResearchDescription.text = GameScene.GetResearchDescription(selectedResearchType); ;

		playerDisplayStatType = ResearchButton.GetPlayerDisplayerStatsType(selectedResearchType);

		// Progress
		Player player = Player.GetCurrentPlayer();
		Research research = player.GetResearch().Get(researchSubtype);

		// The progress text is written only for a research the player has; the max comes from
		// ResearchUtils, so level 3 of a 5-level skill reads "3/5".
		if(research != null)
		{
			int currentLevel = research.GetLevel();
			int maxLevel = ResearchUtils.NumberOfLevelsInSkill(selectedResearchType);
			levelProgress.text = currentLevel + "/" + maxLevel;
		}

		// Disable buttons
		SetupResearchButton(researchButton.GetButtonState());

		// Set button state
        switch( researchButton.GetButtonState() )
        {
			// Available and Learning hide the requirement line outright, while Unavailable and
			// Locked let the requirement check decide whether it shows.
			case ResearchButton.ButtonState.Available:
				// Research background
				selectedResearchImage.sprite = ResourceManager.GetResearchUIResource("research_bg_available");

				// Disable everything we don't
				SetLayoutObjectState(maxLevelLabel, false);
				SetLayoutObjectState(maxLevelStar, false);
				SetLayoutObjectState(levelProgress, false);
				SetLayoutObjectState(padlockImage, false);
                selectedResearchRequirement.gameObject.SetActive(false);
				break;
			case ResearchButton.ButtonState.Unavailable:
				// Research background
				selectedResearchImage.sprite = ResourceManager.GetResearchUIResource("research_bg_unavailable");

				// Disable everything we don't
				SetLayoutObjectState(maxLevelLabel, false);
				SetLayoutObjectState(maxLevelStar, false);
				SetLayoutObjectState(levelProgress, false);
				SetLayoutObjectState(padlockImage, false);
                // The research may be null here; the helper then checks the mold instead.
                HandleResearchRequirementsText( research );
                break;
			// This is the only state that shows the max star and label.
			case ResearchButton.ButtonState.MaxLearned:
				// Research background
				selectedResearchImage.sprite = ResourceManager.GetResearchUIResource("research_bg_maxed");

				// Enable everything we need
				SetLayoutObjectState(maxLevelLabel, true);
				SetLayoutObjectState(maxLevelStar, true);
				SetLayoutObjectState(levelProgress, false);

				// Disable everything we don't
				SetLayoutObjectState(padlockImage, false);
                selectedResearchRequirement.gameObject.SetActive(false);
				break;
			// This is the only state that shows the padlock.
			case ResearchButton.ButtonState.Locked:
				// Research background
				selectedResearchImage.sprite = ResourceManager.GetResearchUIResource("research_bg_locked");

				// Enable everything we need
				SetLayoutObjectState(padlockImage, true);

				// Disable everything we don't
				SetLayoutObjectState(maxLevelLabel, false);
				SetLayoutObjectState(maxLevelStar, false);
				SetLayoutObjectState(levelProgress, false);
				HandleResearchRequirementsText( research );

				break;
			// Learning reuses the unavailable background but hides the requirement line.
			case ResearchButton.ButtonState.Learning:
				// Research background
				selectedResearchImage.sprite = ResourceManager.GetResearchUIResource("research_bg_unavailable");

				// Disable everything we don't
				SetLayoutObjectState(maxLevelLabel, false);
				SetLayoutObjectState(maxLevelStar, false);
				SetLayoutObjectState(levelProgress, false);
				SetLayoutObjectState(padlockImage, false);
                selectedResearchRequirement.gameObject.SetActive(false);
				break;
        }


        //Dynamically change the size of the description so that it's centered
        var firstRequirementIsNotActive = !selectedResearchRequirement.gameObject.activeSelf; 
        // The description may use 130 units when the requirement line is hidden and 80 when it is
        // shown. For example, a description that needs 150 units with the line hidden is capped at
        // 130, and one that needs 60 keeps 60. The check reads activeSelf, so it relies on the
        // switch above and on GenerateRequirementsText having already set the line's state.
        var result = firstRequirementIsNotActive ? 130f : 80f; 
        if (selectedResearchDescription.preferredHeight > result)
        {
            selectedResearchDescriptionLayout.preferredHeight = result; 
        }
        else
        {
            selectedResearchDescriptionLayout.preferredHeight = selectedResearchDescription.preferredHeight; 
        }
    }

	/// <summary>
	/// The requirement line is shown only when validation fails. Its text comes from
	/// GenerateRequirementsText, which can hide the line again if it finds no unmet requirement it
	/// knows how to describe.
	/// </summary>
	private void HandleResearchRequirementsText( Research research )
	{
		Research calReseach = research;
		if(research == null)
		{
			ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>("research", EnumUtils.GetResearchSubtype(selectedResearchType));
			// The cast lets the first level's requirements be validated the same way as for a
			// learned research.
			calReseach = (Research)mold;
		}
		
		bool passValidate = calReseach.ValidateRequirements();
		selectedResearchRequirement.gameObject.SetActive(!passValidate);
		if(!passValidate)
		{
			// The text is built from the upgrade requirements of the next level.
			selectedResearchRequirement.text = GenerateRequirementsText( selectedResearchType, ((ResearchLevel)calReseach.GetNextLevel()).GetUpgradeRequirements() );
		}
	}

	/// <summary>
	/// Sorts the list in place by Subtype, so "research" requirements come ahead of "structure"
	/// ones, and reports only the first requirement that fails against the current home.
	/// </summary>
	private string GenerateRequirementsText(ResearchType researchType, List<Requirement> requirements)
	{
		requirements.Sort(( Requirement x, Requirement y) => 
		{
			return x.Subtype.CompareTo(y.Subtype);
		});

		Requirement requirementNotMet = null;

		foreach (Requirement requirement in requirements)
		{
			if (!requirement.CheckRequirementMet(Player.GetCurrentHome()))
			{
				requirementNotMet = requirement;
				break;
			}
		}

		// With every requirement met, the line is hidden and its text is left empty.
		if (requirementNotMet == null)
		{
			selectedResearchRequirement.gameObject.SetActive(false);
			return string.Empty;
		}
		
		switch (requirementNotMet.Subtype)
		{
			case "research":
				var requiredResearchMold = MoldManager.Get().GetMold<ResearchMold>("research", requirementNotMet.TargetSubtype);
				int levelCount = ResearchUtils.NumberOfLevelsInSkill(EnumUtils.GetResearchType(requirementNotMet.TargetSubtype));
				
				// A single-level research produces "Learn {0}" with no level. Otherwise a level 3
				// requirement produces "Learn {name} to Level 3".
				if (levelCount == 1)
				{
					return string.Format(LanguageContext.GetScriptLanguageEntry(researchOneLevelReason), 
						LanguageContext.GetServerLanguageEntry(requiredResearchMold.name));
				}
				
				return string.Format(LanguageContext.GetScriptLanguageEntry(researchReason), 
						LanguageContext.GetServerLanguageEntry(requiredResearchMold.name), requirementNotMet.Level);
			case "structure":
				var structureMold = MoldManager.Get().GetMold<StructureMold>("structure", requirementNotMet.TargetSubtype);
				return string.Format(LanguageContext.GetScriptLanguageEntry(structureReason), 
					LanguageContext.GetServerLanguageEntry(structureMold.name), requirementNotMet.Level);
			// Any other requirement kind has no wording, so the line is hidden.
			default:
				selectedResearchRequirement.gameObject.SetActive(false);
				return string.Empty;
		}
	}

	/// <summary>
	/// For a maxed research with a display stat, the button stays visible but cannot be clicked and
	/// shows the info label; with None it is hidden. Every other state restores an active,
	/// clickable button with the research label, which undoes the maxed setup when a different
	/// research is selected.
	/// </summary>
	private void SetupResearchButton(ResearchButton.ButtonState state)
	{
		if(state == ResearchButton.ButtonState.MaxLearned)
		{
			// Disable research button when "completed"
			if(playerDisplayStatType == PlayerDisplayStatsType.None)
			{
				doResearchButton.gameObject.SetActive(false);
				return;
			}
			
			doResearchButton.gameObject.SetActive(true);
			// Disabling the Button component and both raycast targets stops clicks while the
			// button stays drawn.
			doResearchButton.enabled = false;
			doResearchButton.gameObject.GetComponent<Image>().raycastTarget = false;

			Text doResearchText = doResearchButton.GetComponentInChildren<Text>();

			doResearchText.text = LanguageContext.GetScriptLanguageEntry("info_text");
			doResearchText.raycastTarget = false;
		}
		else
		{
			doResearchButton.gameObject.SetActive(true);
			doResearchButton.enabled = true;
			doResearchButton.gameObject.GetComponent<Image>().raycastTarget = true;
			
			Text doResearchText = doResearchButton.GetComponentInChildren<Text>();

			doResearchText.text = LanguageContext.GetScriptLanguageEntry("research_text");
			doResearchText.raycastTarget = true;
		}
	}

	/// <summary>
	/// Sets the layout object state.
	/// Takes an existing MaskableGraphic component and its enabled state and sets both the
	/// component itself and the layout object component to the state given.
	/// </summary>
	/// <param name="component">Component.</param>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	private void SetLayoutObjectState(MaskableGraphic component, bool enabled)
	{
		component.enabled = enabled;
		// Ignoring layout stops a hidden graphic from keeping its space in the layout group; each
		// graphic passed in must carry a LayoutElement.
		component.gameObject.GetComponent<LayoutElement>().ignoreLayout = !enabled;
	}
}
