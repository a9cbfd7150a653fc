/*
 * Fills the main view of the hero tab: the XP and energy bars with their add buttons, plus one of
 * three sub-panels chosen by the hero's state. Init stores the hero, picks the sub-panel, then
 * fills XP and energy. While enabled, the component also listens for energy changes and redraws
 * only the energy bar. When the stored hero is null, XP and energy fall back to the hero captured
 * by an enemy.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;

public class HeroMainPanel : MonoBehaviour
{
	public Slider heroXPSlider;
	public Text heroXPLabel;
	public Button addheroXPButton;
	public Image addHeroXPButtonIcon;
	public GameObject maxExpContainer;

	public Slider heroEnergySlider;
	public Text heroEnergyLabel;
	public Button addHeroEnergyButton;
	public Image addHeroEnergyButtonIcon;

	public HeroMainFacilityPanel facilityContainer;
	public HeroMainCapturedPanel capturedContainer;
	public HeroMainHospitalPanel hospitalContainer;
	
	private Hero theHero;
	
	void OnEnable()
	{
		// The handler is added here and removed in OnDisable, so a hidden panel leaves no handler
		// attached to the shared events.
		PlayerEvents events = PlayerEvents.Get();
		if (events != null)
		{
			events.HeroEnergyChangedEvent += OnEnergyChanged;
		}
	}
	
	void OnDisable()
	{
		PlayerEvents events = PlayerEvents.Get();
		if (events != null)
		{
			events.HeroEnergyChangedEvent -= OnEnergyChanged;
		}
	}
	
	public void Init(Hero hero)
	{
		theHero = hero;
		
		CheckHeroState();
		XPInit();
		EnergyRefresh();
	}

	private void ButtonActiveToggle(bool isActive)
	{
		// Both add buttons and their icons switch together: blue and white when usable, grey with
		// the inactive tint otherwise.
		var buttonType = isActive ? ButtonType.Blue : ButtonType.Grey;

		ButtonUtils.ChangeButtonType(buttonType, addHeroEnergyButton);
		addHeroEnergyButtonIcon.color = isActive ? Color.white : TextUtils.inactiveColor;
		
		ButtonUtils.ChangeButtonType(buttonType, addheroXPButton);
		addHeroXPButtonIcon.color = isActive ? Color.white : TextUtils.inactiveColor;
	}

	private void CheckHeroState()
	{
		var player = Player.GetCurrentPlayer();

		// The dead check runs first, so a dead hero shows the hospital panel even when the stored
		// hero is null. Only a living but null hero reaches the captured branch, and only the last
		// branch enables the add buttons.
		if (!player.IsHeroAlive())
		{
			hospitalContainer.Init(theHero);
			capturedContainer.gameObject.SetActive(false);
			facilityContainer.gameObject.SetActive(false);
			hospitalContainer.gameObject.SetActive(true);
			ButtonActiveToggle(false);
		}
		else if (theHero == null)
		{
			capturedContainer.Init(theHero);
			capturedContainer.gameObject.SetActive(true);
			facilityContainer.gameObject.SetActive(false);
			hospitalContainer.gameObject.SetActive(false);
			ButtonActiveToggle(false);
		}
		else
		{
			facilityContainer.Init(theHero);
			capturedContainer.gameObject.SetActive(false);
			facilityContainer.gameObject.SetActive(true);
			hospitalContainer.gameObject.SetActive(false);
			ButtonActiveToggle(true);
		}
	}
	
	private void XPInit()
	{
		Hero hero = theHero ?? Player.GetCurrentPlayer().GetHeroCapturedByEnemy();

		if (hero.GetLevel() >= hero.GetMaxLevel())
		{
			long current = hero.GetXpCurrent();
			
			heroXPLabel.text = HeroUtils.DisplayShortenedXP(current) + "/" + HeroUtils.DisplayShortenedXP(current);
			heroXPSlider.value = 1;
			maxExpContainer.SetActive(true);
		}
		else
		{
			long xpCurrent = hero.GetXpCurrent();
			long xpNext = hero.GetXpNext();
			// Example: current 1000, next 1500 and remaining 200 give a span of 500 with 300
			// earned, so the label is built from 300 and 500.
			long fullXPAmount = xpNext - xpCurrent;
			long xpRemaining = hero.GetXpRemaining();
			long actualXpRemaining = fullXPAmount - xpRemaining;
			
			heroXPLabel.text = HeroUtils.DisplayShortenedXP(actualXpRemaining) + "/" + HeroUtils.DisplayShortenedXP(fullXPAmount);
			float slider = HeroUtils.UpdateHeroXPSlider(actualXpRemaining, fullXPAmount);
			heroXPSlider.value = slider;

			maxExpContainer.SetActive(false);
		}
	}

	private void EnergyRefresh()
	{
		Hero hero = theHero ?? Player.GetCurrentPlayer().GetHeroCapturedByEnemy();

		if (hero == null)
		{
			return;
		}

		var bonusstat = Player.GetCurrentPlayer().CalculateStat("hero_max_energy");
		// A missing max-energy stat gives 0 as the maximum.
		int maxEnergy = bonusstat != null ? (int)bonusstat.CalculateValue() : 0;
		float slider = HeroUtils.UpdateHeroXPSlider(hero.Energy, maxEnergy);
		heroEnergyLabel.text = CostUtils.LargeValueFormat(hero.Energy) + "/" + CostUtils.LargeValueFormat(maxEnergy);
		heroEnergySlider.value = slider;
	}

	private void OnEnergyChanged(object sender, EventArgs e)
	{
		if (this.IsDestroyed())
		{
			return;
		}

		EnergyRefresh();
	}
}
