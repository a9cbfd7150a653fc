/*
 * Shows the hero's energy as "current/max" text and a slider, refreshing on Start, on each enable,
 * and on hero skill or energy-change events. If the player has no free hero, it falls back to the
 * hero captured by an enemy.
 */
using System;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class CityHeroOverviewEnergyTooltip : MonoBehaviour
{
	public Slider energySlider;
	public Text energyValue;
	
	private void Start()
	{
		UpdateEnergy(null, null);

		PlayerEvents events = PlayerEvents.Get();
		if (events != null)
		{
			events.HeroSkillEvent += UpdateEnergy;
			events.HeroEnergyChangedEvent += UpdateEnergy;
		}
	}
	
	private void OnEnable()
	{
		// Updates are skipped while the object is inactive, so each enable redraws the current
		// values.
		UpdateEnergy(null, null);
	}

	private void OnDestroy()
	{
		PlayerEvents events = PlayerEvents.Get();
		if (events != null)
		{
			events.HeroSkillEvent -= UpdateEnergy;
			events.HeroEnergyChangedEvent -= UpdateEnergy;
		}
	}

	private void UpdateEnergy(object sender, EventArgs e)
	{
		Player player = Player.GetCurrentPlayer();
		Hero hero = player.GetHero() ?? player.GetHeroCapturedByEnemy();
		
		if(hero != null && gameObject.activeSelf)
		{
			SetEnergyLabel(hero.Energy, hero.GetMaxEnergy());
			SetEnergySlider(hero.Energy, hero.GetMaxEnergy());
		}
	}
	
	private void SetEnergyLabel(int currentEnergy, int maxEnergy)
	{
		energyValue.text = CostUtils.LargeValueFormat(currentEnergy) + "/" + CostUtils.LargeValueFormat(maxEnergy);
	}
	
	private void SetEnergySlider(int currentEnergy, int maxEnergy)
	{
		// Current over max, capped at 1: 150 of 100 energy gives a full slider rather than 1.5.
		float fillPercent = (float) currentEnergy / maxEnergy;
		
		if(fillPercent > 1.0f)
		{
			fillPercent = 1.0f;
		}
		
		energySlider.value = fillPercent;
	}
}
