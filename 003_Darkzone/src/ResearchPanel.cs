/*
 * Drives the research screen. It keeps one button per research type, a bottom panel that shows
 * exactly one of three states (idle, research in progress, or the selected button), and a radial
 * timer placed on the button of the research that is running. RegisterButton fills the button
 * dictionary and wires each click to OnButtonClick, which updates the selection and the bottom
 * panel. Start, OnEnable and the research events refresh the button looks and move or hide the
 * radial timer. The two extended-info buttons open a detail panel chosen by research type, using
 * either the selected button or the research the progress panel is showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Activity.Panel;

public class ResearchPanel : WindowPanel
{
	/// <summary>
	/// Compares research types by value and hashes each one by its underlying integer;
	/// buttonDictionary is built with it.
	/// </summary>
	public class ResearchComparer : IEqualityComparer<ResearchType>
	{
		public bool Equals(ResearchType x, ResearchType y)
		{
			return (x == y);
		}

		public int GetHashCode(ResearchType obj)
		{
			return (int) obj;
		}
	}

	/// <summary>
	/// The idle, progress and selected bottom panels are switched together by the SetBottomPanel
	/// methods, so after any of those calls exactly one of them is active.
	/// </summary>
	public GameObject bottomPanelIdle;

	public ResearchProgressPanel bottomPanelProgress;

	public ResearchSelectedPanel bottomPanelSelected;

	public Button extendedInfoSelectedButton;

	public Button extendedInfoProgressButton;

	public GameObject selectedResearchPanel;

	public GameObject radialResearchComponent;

	/// <summary>
	/// Created on the first SpawnRadialComponent call, then reused and moved between buttons;
	/// completion only deactivates it.
	/// </summary>
	protected ResearchRadialTimer radialProgress;

	public WindowPanel popupPanel;

	/// <summary>
	/// Null means no button is selected; in that case the bottom panel shows the running research,
	/// or the idle view when nothing is running.
	/// </summary>
	private ResearchButton selectedButton;

	/// <summary>
	/// Set only in OnButtonClick and never cleared when the selection is cleared, so it keeps the
	/// last clicked type, starting at guns_1. The extended-info handler reads it when the progress
	/// panel is hidden.
	/// </summary>
	private ResearchType selectedResearchType = ResearchType.guns_1;

	/// <summary>
	/// Holds one button per research type; RegisterButton rejects a second button for the same
	/// type.
	/// </summary>
	protected Dictionary<ResearchType, ResearchButton> buttonDictionary = new Dictionary<ResearchType, ResearchButton>(new ResearchComparer());

	/// <summary>
	/// PlayerPrefs key; a nonzero stored int means the popup has already been shown.
	/// </summary>
	public static readonly string specializedResearchPopupPrefKey = "specializedResearchPopup";

	public void Start()
	{
		extendedInfoSelectedButton.onClick.AddListener(delegate
		{
			OnResearchShowExtendedInfoClick();
		});
		extendedInfoProgressButton.onClick.AddListener(delegate
		{
			OnResearchShowExtendedInfoClick();
		});
		// Both extended-info buttons share one handler. Reset runs before the event subscription,
		// which is skipped when no PlayerEvents instance exists.
		Reset();
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.ResearchEvent += OnResearchEvent;
		}
		ShowPopup();
	}

	public ResearchType GetSelectedResearchType()
	{
		return selectedResearchType;
	}

	private void OnResearchEvent(object sender, EventArgs e)
	{
		// Events can still arrive after this object has been destroyed, and they are dropped here.
		if (this.IsDestroyed())
		{
			return;
		}
		ResearchEventArgs researchEventArgs = e as ResearchEventArgs;
		Research research = researchEventArgs.Research;
		ResearchEventType eventType = researchEventArgs.EventType;
		// Event types not listed below are ignored.
		switch (eventType)
		{
		default:
			break;
		case ResearchEventType.ResearchInstantCompleted:
		case ResearchEventType.ResearchCompleted:
			HandleResearchComplete();
			break;
		case ResearchEventType.ResearchStarted:
		case ResearchEventType.ResearchResumed:
			HandleResearchStarted(research);
			break;
		}
	}

	private void HandleResearchStarted(Research research)
	{
		// While a button is selected, the bottom panel keeps showing that selection. The radial
		// timer and the button looks are refreshed either way.
		if (selectedButton == null)
		{
			SetBottomPanelInProgress(research);
		}
		SpawnRadialComponent(research);
		ShowRequirements();
	}

	public void HandleResearchComplete()
	{
		DespawnRadialComponent();
		SetBottomPanelIdle();
		ShowRequirements();
	}

	private void SetBottomPanelIdle()
	{
		bottomPanelIdle.SetActive(true);
		bottomPanelProgress.gameObject.SetActive(false);
		bottomPanelSelected.gameObject.SetActive(false);
	}

	private void SetBottomPanelInProgress(Research research)
	{
		bottomPanelProgress.SetCurrentResearch(research);
		bottomPanelIdle.SetActive(false);
		bottomPanelProgress.gameObject.SetActive(true);
		bottomPanelSelected.gameObject.SetActive(false);
	}

	private void SetBottomPanelSelected()
	{
		bottomPanelSelected.SetSelected(selectedButton);
		bottomPanelIdle.SetActive(false);
		bottomPanelProgress.gameObject.SetActive(false);
		bottomPanelSelected.gameObject.SetActive(true);
	}

	public void RegisterButton(ResearchButton button, ResearchType researchType)
	{
		// A duplicate type logs a warning and returns before its click listener is added, so the
		// first registered button stays in the dictionary.
		if (buttonDictionary.ContainsKey(researchType))
		{
			LogUtils.LogWarning("Duplicate research: " + researchType + " on button: " + button.name);
			return;
		}
		// The closure captures this call's type and button, so each click reports its own type.
		button.buttonComponent.onClick.AddListener(delegate
		{
			OnButtonClick(researchType, button);
		});
		buttonDictionary.Add(researchType, button);
		// Registering the scouting button fires a tutorial panel event carrying this panel.
		if (researchType == ResearchType.scouting)
		{
			PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this));
		}
	}

	public void Reset()
	{
		// Re-applying the current selection recomputes the bottom panel. For example, after
		// OnDisable has cleared the selection, this shows either the idle view or the running
		// research.
		SetSelectedButton(selectedButton);
		// The radial timer is placed only when a research is running; this method never hides it.
		Research currentResearch = ResearchUtils.GetCurrentResearch();
		if (currentResearch != null)
		{
			SpawnRadialComponent(currentResearch);
		}
		ShowRequirements();
	}

	public void ShowRequirements()
	{
		// With no registered buttons, the player data is not read at all.
		if (buttonDictionary.Count == 0)
		{
			return;
		}
		Player player = Player.GetCurrentPlayer();
		// The player's research list and the running research are fetched once and shared by every
		// button.
		List<Research> playerResearch = player.GetResearch();
		Research currentResearch = ResearchUtils.GetCurrentResearch();
		foreach (KeyValuePair<ResearchType, ResearchButton> item in buttonDictionary)
		{
			ShowSingleRequirements(item.Value, playerResearch, currentResearch);
		}
	}

	public void ShowSingleRequirements(ResearchButton researchButton, List<Research> playerResearch, Research currentResearch)
	{
		// Maps the button's type to its subtype string to find the player's record, which is null
		// when the player has none for that subtype.
		string researchSubtype = EnumUtils.GetResearchSubtype(researchButton.GetResearchType());
		Research research = playerResearch.Get(researchSubtype);
		UpdateButtonLook(researchButton, research, currentResearch);
	}

	private void UpdateButtonLook(ResearchButton button, Research research, Research currentResearch)
	{
		ResearchType researchType = button.GetResearchType();
		ResearchValidationResult researchValidationResult = ResearchUtils.ValidateUpgradeNoInstantNoCostNoResearchInProgress(researchType);
		// Precedence: the running research shows as learning, then max level, then unmet
		// requirements (locked with no record, unavailable with one). After that, affordability is
		// checked against the player's record or, without one, the base mold. Anything else is
		// unavailable.
		if (research != null && currentResearch != null && research.Name.Equals(currentResearch.Name))
		{
			button.MakeLearning();
		}
		else if (researchValidationResult == ResearchValidationResult.UpgradeLevelReached)
		{
			button.MakeMaxLearned();
		}
		else if (researchValidationResult == ResearchValidationResult.RequirementsNotMet)
		{
			if (research == null)
			{
				button.MakeLocked();
			}
			else
			{
				button.MakeUnavailable();
			}
		}
		else if (research != null && UpgradeUtils.ValidateCosts(Player.GetCurrentPlayer(), research))
		{
			button.MakeAvailable();
		}
		else if (research == null && UpgradeUtils.ValidateCosts(Player.GetCurrentPlayer(), MoldManager.Get().GetMold<ResearchMold>(EnumUtils.GetResearchSubtype(researchType))))
		{
			button.MakeAvailable();
		}
		else
		{
			button.MakeUnavailable();
		}
		// The level label is optional. A record at level 3 of 10 shows "3/10"; with no record, it
		// shows "0/" plus the mold's maximum.
		if (button.level != null)
		{
			if (research != null)
			{
				string currentLevel = research.GetLevel().ToString();
				string maxLevel = research.GetMaxLevel().ToString();
				button.level.text = currentLevel + "/" + maxLevel;
				return;
			}
			string researchSubtype = EnumUtils.GetResearchSubtype(researchType);
			ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);
			button.level.text = "0/" + mold.GetMaxLevel();
		}
	}

	public void DespawnRadialComponent()
	{
		if (radialProgress != null)
		{
			radialProgress.gameObject.SetActive(false);
		}
	}

	public void SpawnRadialComponent(Research research)
	{
		ResearchType researchType = EnumUtils.GetResearchType(research.Subtype);
		ResearchButton value;
		// If the running research has no registered button, no timer is placed or updated.
		if (!buttonDictionary.TryGetValue(researchType, out value))
		{
			return;
		}
		Vector3 scale = new Vector3(1.2f, 1.2f, 1f);
		if (radialProgress == null)
		{
			// The first spawn instantiates the template as a child of the button at the given
			// scale. Later calls reactivate the same object and reparent it instead.
			GameObject radialObject = UnityUtils.Instantiate2D(radialResearchComponent.gameObject, value.gameObject, scale);
			radialProgress = radialObject.GetComponent<ResearchRadialTimer>();
		}
		else
		{
			if (!radialProgress.gameObject.activeSelf)
			{
				radialProgress.gameObject.SetActive(true);
			}
			UnityUtils.Reparent(radialProgress.gameObject, value.gameObject, scale);
		}
		// Covers an instantiated object that has no ResearchRadialTimer component.
		if (radialProgress != null)
		{
			radialProgress.SetCurrentResearch(research);
		}
	}

	public void OnButtonClick(ResearchType researchType, ResearchButton button)
	{
		if (button == null)
		{
			LogUtils.LogError("ResesarchPanel.OnButtonClick() button is null [researchType=" + researchType + "]");
			return;
		}
		// The type is stored before the selection is applied, so the bottom panel and the extended
		// info see the clicked type.
		selectedResearchType = researchType;
		SetSelectedButton(button);
		PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(button.buttonComponent));
	}

	public void SetSelectedButton(ResearchButton button)
	{
		// The previous button is deselected first; passing the same button deselects it and then
		// selects it again.
		if (selectedButton != null)
		{
			selectedButton.MakeDeselected();
		}
		selectedButton = button;
		if (selectedButton != null)
		{
			selectedButton.MakeSelected();
			Research currentResearch = ResearchUtils.GetCurrentResearch();
			// Selecting the button of the running research shows the progress view instead of the
			// selected view.
			if (currentResearch != null && selectedButton.GetResearchType() == EnumUtils.GetResearchType(currentResearch.Subtype))
			{
				SetBottomPanelInProgress(currentResearch);
				return;
			}
			SetBottomPanelSelected();
			return;
		}
		// With the selection cleared, the view falls back to the running research, or to idle when
		// nothing is running.
		Research runningResearch = ResearchUtils.GetCurrentResearch();
		if (runningResearch == null)
		{
			SetBottomPanelIdle();
		}
		else
		{
			SetBottomPanelInProgress(runningResearch);
		}
	}

	public void OnResearchShowExtendedInfoClick()
	{
		ResearchButton researchButton = selectedButton;
		UIController uIController = UIController.GetUIController();
		// This value is overwritten on every path that continues past the branch below.
		ResearchType researchType = ResearchType.offensive_scouting;
		if (researchButton == null)
		{
			// With nothing selected, the research remembered by the progress panel is used, and
			// the handler returns when there is none.
			Research currentResesearch = bottomPanelProgress.GetCurrentResesearch();
			if (currentResesearch != null)
			{
				researchType = EnumUtils.GetResearchType(currentResesearch.Subtype);
			}
			else
			{
				return;
			}
		}
		else
		{
			researchType = selectedButton.GetResearchType();
		}
		PlayerDisplayStatsType playerDisplayerStatsType = ResearchButton.GetPlayerDisplayerStatsType(researchType);
		// Specific types get dedicated panels; every other type is routed by its display stats
		// type.
		if (researchType == ResearchType.offensive_scouting)
		{
			ScoutingExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<ScoutingExtendedInfoPanel>(researchType);
			ActivityManager.Show(extendedInfoPanel);
		}
		else if (researchType == ResearchType.special_trade_tax_reduction)
		{
			TradeTaxReductionExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<TradeTaxReductionExtendedInfoPanel>(researchType);
			if (extendedInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			// Detail data is read for researchType, which follows the running research when
			// nothing is selected.
			Research research = Player.GetCurrentPlayer().GetResearch().Get(EnumUtils.GetResearchSubtype(researchType));
			extendedInfoPanel.PopulateInfoPanel(research, researchType);
			ActivityManager.Show(extendedInfoPanel);
		}
		else if (researchType == ResearchType.drone_power_cell_1 || researchType == ResearchType.drone_power_cell_2)
		{
			DronePowerCellExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<DronePowerCellExtendedInfoPanel>(researchType);
			if (extendedInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			Research research = Player.GetCurrentPlayer().GetResearch().Get(EnumUtils.GetResearchSubtype(researchType));
			extendedInfoPanel.PopulateInfoPanel(research, researchType);
			ActivityManager.Show(extendedInfoPanel);
		}
		else if (researchType == ResearchType.specialized_mech_attack || researchType == ResearchType.specialized_mech_defense || researchType == ResearchType.specialized_mech_health || researchType == ResearchType.specialized_prototype_attack || researchType == ResearchType.specialized_prototype_defense || researchType == ResearchType.specialized_prototype_health || researchType == ResearchType.specialized_alien_attack || researchType == ResearchType.specialized_alien_defense || researchType == ResearchType.specialized_alien_health)
		{
			SpecializedUnitsResearchExtendedInfoPanel extendedInfoPanel = uIController.extendedInfoContainer.GetExtendedInfoPanel<SpecializedUnitsResearchExtendedInfoPanel>(researchType);
			if (extendedInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			Research research = Player.GetCurrentPlayer().GetResearch().Get(EnumUtils.GetResearchSubtype(researchType));
			extendedInfoPanel.PopulateInfoPanel(research, researchType);
			ActivityManager.Show(extendedInfoPanel);
		}
		else if (playerDisplayerStatsType == PlayerDisplayStatsType.stat_defense || playerDisplayerStatsType == PlayerDisplayStatsType.no_display_stat)
		{
			// The no-stats panel is the default and is swapped for the stats panel only for
			// stat_defense.
			GameObject panelObject = uIController.extendedInfoContainer.GetResearchPanelNoStats();
			if (playerDisplayerStatsType == PlayerDisplayStatsType.stat_defense)
			{
				panelObject = uIController.extendedInfoContainer.GetResearchPanel();
			}
			ResearchExtendedInfoPanel researchInfoPanel = panelObject.GetComponent<ResearchExtendedInfoPanel>();
			if (researchInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			// When the progress panel is visible, the running research fills the panel. Otherwise
			// selectedResearchType is used, which is the last clicked type.
			if (bottomPanelProgress.gameObject.activeSelf)
			{
				Research currentResearch = ResearchUtils.GetCurrentResearch();
				researchInfoPanel.PopulateInfoPanel(currentResearch, EnumUtils.GetResearchType(currentResearch.Subtype));
			}
			else
			{
				Research research = Player.GetCurrentPlayer().GetResearch().Get(EnumUtils.GetResearchSubtype(selectedResearchType));
				researchInfoPanel.PopulateInfoPanel(research, selectedResearchType);
			}
			ActivityManager.Show(researchInfoPanel);
		}
		else
		{
			// Any other display stats type uses the single-stat panel, which also receives that
			// stats type.
			GameObject singlePanelObject = uIController.extendedInfoContainer.GetResearchPanelSingle();
			ResearchExtendedInfoPanelSingle singleInfoPanel = singlePanelObject.GetComponent<ResearchExtendedInfoPanelSingle>();
			if (singleInfoPanel == null)
			{
				LogUtils.Log("Error - Script for Extended Window is Null");
			}
			if (bottomPanelProgress.gameObject.activeSelf)
			{
				Research runningResearch = ResearchUtils.GetCurrentResearch();
				singleInfoPanel.PopulateInfoPanel(runningResearch, EnumUtils.GetResearchType(runningResearch.Subtype), playerDisplayerStatsType);
			}
			else
			{
				Research research = Player.GetCurrentPlayer().GetResearch().Get(EnumUtils.GetResearchSubtype(selectedResearchType));
				singleInfoPanel.PopulateInfoPanel(research, selectedResearchType, playerDisplayerStatsType);
			}
			ActivityManager.Show(singleInfoPanel);
		}
	}

	public ResearchButton GetButton(ResearchType researchType)
	{
		ResearchButton value = null;
		// Returns null for a type with no registered button.
		buttonDictionary.TryGetValue(researchType, out value);
		return value;
	}

	public void OnEnable()
	{
		// Unity calls OnEnable before Start, so on first activation Reset runs twice; on every
		// later activation it runs once.
		Reset();
	}

	private void ShowPopup()
	{
		// The flag is written right after the popup is shown, so it appears once for each
		// PlayerPrefs store.
		bool popupShown = PlayerPrefs.GetInt(specializedResearchPopupPrefKey, 0) != 0;
		if (popupPanel != null && !popupShown)
		{
			ActivityManager.Show(popupPanel);
			PlayerPrefs.SetInt(specializedResearchPopupPrefKey, 1);
		}
	}

	public void OnDisable()
	{
		// Clearing the selection on disable makes the panel reopen with nothing selected.
		SetSelectedButton(null);
	}

	public void OnBackButton()
	{
		ActivityManager.Back();
	}

	public void OnCloseButton()
	{
		ActivityManager.Close();
	}

	public override bool BlockInput()
	{
		return true;
	}

	public void OnBackGroundButtonClick()
	{
		// Tapping the background clears the selection, which returns the bottom panel to progress
		// or idle.
		SetSelectedButton(null);
	}

	public GameObject GetRadialProgress()
	{
		// Uses Unity's overloaded null check; returns null until the first timer has been spawned.
		return (!(radialProgress != null)) ? null : radialProgress.gameObject;
	}
}
