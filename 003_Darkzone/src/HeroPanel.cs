/*
 * Hosts the hero window: an overview header above a main tab and a stats tab, plus buttons that
 * open the edit, XP, energy, skill and revive panels through the activity manager. On enable it
 * subscribes to hero events and resets to the main tab. Rename, death, revival, capture, release,
 * rescue and execution events run the same reset again. The hero button on the HUD opens or closes
 * this window, or shows an error toast when the player has no hero location.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.UI;
using System;
using UnityEngine;

public class HeroPanel : WindowPanel
{
	public HeroOverviewPanel overviewPanel;
	public HeroMainPanel mainPanel;
	public HeroStatsPanel statsPanel;

	public StandardTab mainTab;
	public StandardTab statsTab;

	public HeroEquipmentPanel heroEquipmentPanel;
	public HeroEditPanel heroEditPanel;
	public HeroAddXPPanel heroAddXPPanel;
	public HeroAddEnergyPanel heroAddEnergyPanel;

	public HeroSkillPanel heroSkillPanel;
	public HeroSkillPanel heroInvaderSkillPanel;

	public HeroRevivePanel heroRevivePanel;

	/// <summary>
	/// Tag looked up through LanguageContext; the attribute pairs it with its default English text.
	/// </summary>
	[Translate("Hero", false)]
	private static readonly string titleTag = "panel_title_hero";

	[Translate("You must build a Command Post before you can recruit a hero!", false)]
	private static readonly string messageTag = "panel_message_hero";

	private Hero theHero;
	
	#region UnityInterface
	
	private void OnEnable()
	{
		var events = PlayerEvents.Get();
		if (events != null)
		{
			events.HeroEvent += OnHeroEvent;
		}

		RefreshPanelInfo();

		var hero = Player.GetCurrentHero();
		overviewPanel.Init(hero);
		mainPanel.Init(hero);
	}
	
	private void OnDisable()
	{
		var events = PlayerEvents.Get();
		if (events != null)
		{
			events.HeroEvent -= OnHeroEvent;
		}

		// Cancels every pending Invoke call scheduled on this component.
		CancelInvoke();
	}
	
	#endregion
	
	#region Event Handling
	
	private void OnHeroEvent(object sender, EventArgs e)
	{
		// Events that are not HeroEventArgs, and hero event types not listed below, leave the
		// panel unchanged.
		var args = e as HeroEventArgs;
		if (args == null)
		{
			return;
		}
		
		switch(args.EventType)
		{
			case HeroEventArgs.HeroEventType.Rename:
			case HeroEventArgs.HeroEventType.Executed:
			case HeroEventArgs.HeroEventType.Died:
			case HeroEventArgs.HeroEventType.Revived:
			case HeroEventArgs.HeroEventType.Captured:
			case HeroEventArgs.HeroEventType.Released:
			case HeroEventArgs.HeroEventType.Rescued:
				RefreshPanelInfo();
				break;
		}
	}
	
	/// <summary>
	/// PanelDefaults forces the main tab back on first, so UpdateHero re-inits the main panel that
	/// is then shown.
	/// </summary>
	private void RefreshPanelInfo()
	{
		PanelDefaults();
		UpdateHero();
	}
	
	private void PanelDefaults()
	{
		mainTab.Init(true);
		mainPanel.gameObject.SetActive(true);
		
		statsTab.Init(false);
		statsPanel.gameObject.SetActive(false);
	}
	
	private void UpdateHero()
	{
		var player = Player.GetCurrentPlayer();
		// The hero stored here is the one the tab clicks pass on, while the panels below are
		// filled from the current hero.
		theHero = player.GetHero();

		var hero = Player.GetCurrentHero();
		overviewPanel.Init(hero);
		
		// Only whichever tab panel is active gets re-initialized.
		if (mainPanel.gameObject.activeSelf)
		{
			mainPanel.Init(hero);
		}
		else if (statsPanel.gameObject.activeSelf)
		{
			statsPanel.Init(hero);
		}
	}
	
	#endregion
	
	#region Click Events

	public void OnEditButton()
	{
		ActivityManager.Show(heroEditPanel);
	}

	public void AddXPButton()
	{
		ActivityManager.Show(heroAddXPPanel);
	}

	public void AddEnergyButton()
	{
		ActivityManager.Show(heroAddEnergyPanel);
	}

	public void HeroSkillsOnClick()
	{
		ActivityManager.Show(heroSkillPanel);
	}

	public void InvaderSkillsOnClick()
	{
		ActivityManager.Show(heroInvaderSkillPanel);
	}
	
	public void OnHeroButtonClick()
	{
		Player player = Player.GetCurrentPlayer();
		var heroState = player.GetHeroLocation();
		
		// HeroLocationType.None leads to a toast with a single OK button saying that a Command
		// Post must be built first.
		if (heroState == HeroLocationType.None)
		{
			var title = LanguageContext.GetScriptLanguageEntry(titleTag);
			var message = LanguageContext.GetScriptLanguageEntry(messageTag);
			var buttons = new NotificationButtonStyle[]
			{
				new NotificationButtonStyle(NotificationBoxButton.DefaultOkTag)
			};
			NotificationBox.Show(title, message, NotificationStyle.Error, NotificationBoxDisplayType.Toast, buttons);
		}
		else
		{
			var buttonManager = UIController.GetUIController().mainHudPanel.GetCurrentHUD().heroHUDPanel.GetComponent<ButtonManager>();
			// When the window is closed, it opens as a new activity and the HUD hero button is set
			// to the window-open type. When it is already open, it closes and the type is set to
			// window-close.
			if (!isActiveAndEnabled)
			{
				ActivityManager.NewActivity(this, true);
				buttonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
			}
			else if (isActiveAndEnabled)
			{
				ActivityManager.Close(true);
				buttonManager.buttonType = ButtonManager.ButtonType.WindowClose;
			}
		}
	}

	public void OnHeroReviveSpeedUpClick()
	{
		ActivityManager.Show(heroRevivePanel, PanelType.Large);
	}

	public void OnHeroButtonBackClick()
	{
		ActivityManager.Back();
	}
	
	/// <summary>
	/// Always reports that this window blocks input.
	/// </summary>
	public override bool BlockInput()
	{
		return true;
	}
	
	public void OnMainTabClick()
	{
		// Each tab click first hides the other panel and its tab, then re-initializes the chosen
		// panel with the stored hero, then shows it.
		statsPanel.gameObject.SetActive(false);
		statsTab.Init(false);

		mainPanel.Init(theHero);

		mainTab.Init(true);
		mainPanel.gameObject.SetActive(true);
	}

	public void OnStatsTabClick()
	{
		mainPanel.gameObject.SetActive(false);
		mainTab.Init(false);

		statsPanel.Init(theHero);

		statsTab.Init(true);
		statsPanel.gameObject.SetActive(true);
	}

	#endregion
}
