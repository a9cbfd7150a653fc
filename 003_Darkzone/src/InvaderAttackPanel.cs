/*
 * Runs the window for sending a hero against an invader at a location. Init stores the hero and
 * location and passes them to the hero, attack, information and energy containers. RefreshPanel
 * redraws the hero, attack and energy containers, but not the information container. While
 * enabled, the panel listens to hero events and goes back for the listed hero state changes. Its
 * buttons open sub-panels, and deploying creates a hunt march that the dropship panel shows.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity.Panel;

public class InvaderAttackPanel : WindowPanel
{
	// UIComponents
	public InvaderAttackHeroContainer heroContainer;
	public InvaderAttackAttackContainer attackContainer;
	public InvaderAttackInformationContainer infoContainer;
	public InvaderAttackEnergyContainer energyContainer;
	public HeroAddEnergyPanel heroAddEnergyPanel;
    public InvaderLootPanel invaderLootPanel;
    public InvaderAttackInfoPanel invaderInfoPanel;

	// Hero Attack info
	private Hero hero;
	/// <summary>
	/// Set by Init. RefreshPanel and every button handler read them, so Init must run first.
	/// </summary>
	private Location location;

	public void Init(Hero hero, Location location)
	{
		this.location = location;
		this.hero = hero;
		heroContainer.Init(location, hero);
		attackContainer.Init(location, hero);
		infoContainer.Init(location);
		energyContainer.Init(hero);
	}

	private void OnEnable()
	{
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroEvent += OnHeroEvent;
		}
	}

	public void OnDisable()
	{
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroEvent -= OnHeroEvent;
		}
	}

	public void RefreshPanel()
	{
		// The hero container is updated through UpdateHero here, while Init calls its Init.
		heroContainer.UpdateHero(location, hero);
		attackContainer.Init(location, hero);
		energyContainer.Init(hero);
	}

	private void OnHeroEvent(object sender, EventArgs e)
	{
		var args = e as HeroEventArgs;
		if (args == null)
		{
			return;
		}

		// Every listed hero event type calls ActivityManager.Back. Other event types and non-hero
		// events leave the panel open.
		switch (args.EventType)
		{
			case HeroEventArgs.HeroEventType.Rename:
				{
					// Close if hero changes
					ActivityManager.Back();
					break;
				}
			case HeroEventArgs.HeroEventType.Executed:
				{
					// Close attack while executing a player
					ActivityManager.Back();
					break;
				}
			case HeroEventArgs.HeroEventType.Died:
				{
					// Close attack the player dies
					ActivityManager.Back();
					break;
				}
			case HeroEventArgs.HeroEventType.Revived:
				{
					// Close attack while reviving the hero
					ActivityManager.Back();
					break;
				}
			case HeroEventArgs.HeroEventType.Captured:
				{
					// Close attack while human test subject is captured
					ActivityManager.Back();
					break;
				}
			case HeroEventArgs.HeroEventType.Released:
				{
					// Close attack while human test subject is released
					ActivityManager.Back();
					break;
				}
			case HeroEventArgs.HeroEventType.Rescued:
				{
					// Close attack while human test subject rescued captured human subject
					ActivityManager.Back();
					break;
				}
			default:
				break;
		}
	}

	// Change our hero energy if needed.
	public void OnAddEnergyClick()
	{
		ActivityManager.Show(heroAddEnergyPanel);
	}

    public void OnInfoClick()
    {
        ActivityManager.Show(invaderInfoPanel, PanelType.Center);
    }

    // Button clicks

    public void OnSeeRewardsClick()
    {
        // The loot panel is filled for this location before it is shown.
        invaderLootPanel.Init(location);
        ActivityManager.Show(invaderLootPanel, PanelType.Center);
    }

    public void OnSeeKillReward()
    {
        UIController controller = UIController.GetUIController();
        var moldManager = MoldManager.Get();
        var moldPath = "bundle_crafting_loot";
        // Location level 6 and above uses the epic bundle mold. For example, level 5 reads
        // "bundle_crafting_loot" and level 6 reads "bundle_crafting_loot_epic".
        if (location.Level >= 6)
        {
            moldPath = "bundle_crafting_loot_epic";
        }
        ItemMold reward = moldManager.GetMold<ItemMold>(moldPath);
        controller.mainHudPanel.LootBoxPercentageInformationPanel.Init(reward);
        ActivityManager.Show(controller.mainHudPanel.LootBoxPercentageInformationPanel, PanelType.Center);
    }

	public void OnCloseClick()
	{
		ActivityManager.Close(true);
	}

	public void OnDeployHeroClick()
	{
		var player = Player.GetCurrentPlayer();
		// Without a hero city no march is created. Without a UIController the march is created but
		// never shown.
		var drydockCity = player.GetHeroCity();

		// Drydock to invader
		if (drydockCity != null)
		{
            var march = March.Create(drydockCity, player, location.GetX(), location.GetY(), MarchIntent.Hunt);
			march.Hero = hero;
			// The chain-attack value is read from the attack container at the moment of the click.
			march.ChainAttack = attackContainer.GetChainAttackValue();

			UIController controller = UIController.GetUIController();
			if (controller != null)
			{
				MarchDropshipPanel marchPanel = controller.marchUI.marchDropshipPanel;
				marchPanel.PopulatePanel(march, null);
				ActivityManager.Show(marchPanel);
			}
		}
	}

	public override bool BlockInput()
	{
      return true;
	}
}
