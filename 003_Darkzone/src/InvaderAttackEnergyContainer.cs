/*
 * Shows the current hero's energy as a "current/max" label and a fill slider, and styles the
 * add-energy button by whether the hero is at its primary structure. OnEnable draws the energy
 * once and subscribes to hero skill and energy events, which redraw it; OnDisable unsubscribes.
 * The button styling runs only from Init.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class InvaderAttackEnergyContainer : MonoBehaviour
{
	public Text energyAvailableLabel;
	public Slider energySlider;
	public Button addEnergyButton;
	public Image addEnergyIcon;

	void OnEnable ()
	{
		UpdateEnergyAvailable (Player.GetCurrentHero ());

		PlayerEvents playerEvents = PlayerEvents.Get ();
		if (playerEvents != null) {
			playerEvents.HeroSkillEvent += OnHeroSkillEvent;
			playerEvents.HeroEnergyChangedEvent += OnHeroEnergyChangedEvent;
		}
	}

	void OnDisable ()
	{
		PlayerEvents playerEvents = PlayerEvents.Get ();
		if (playerEvents != null) {
			playerEvents.HeroSkillEvent -= OnHeroSkillEvent;
			playerEvents.HeroEnergyChangedEvent -= OnHeroEnergyChangedEvent;
		}
	}
	
	public void Init(Hero hero)
	{
		UpdateEnergyAvailable (hero);
		StyleAddEnergyButton ();
	}

	private void StyleAddEnergyButton ()
	{
		Player player = Player.GetCurrentPlayer ();
		HeroLocationType locationType = player.GetHeroLocation ();
		// Outside the primary structure the button gets its ActiveDisabled look and its icon is
		// dimmed.
		ButtonType buttonType = locationType == HeroLocationType.PrimaryHeroStructure ? ButtonType.Active : ButtonType.ActiveDisabled;
		ButtonUtils.ChangeButtonType (buttonType, addEnergyButton);

		Color colour = locationType == HeroLocationType.PrimaryHeroStructure ? Color.white : TextUtils.inactiveColor;
		addEnergyIcon.color = colour;
	}

	private void OnHeroEnergyChangedEvent (object sender, EventArgs e)
	{
		if (this.IsDestroyed ()) {
			return;
		}

		UpdateEnergyAvailable (Player.GetCurrentHero ());
	}

	private void OnHeroSkillEvent (object sender, EventArgs e)
	{
		if (this.IsDestroyed ()) {
			return;
		}

		UpdateEnergyAvailable (Player.GetCurrentHero ());
	}

	private void UpdateEnergyAvailable (Hero hero)
	{
		// With no hero, the bar is emptied and the label shows a placeholder instead of numbers.
		if (hero == null) {
			energySlider.value = 0.0f;
			energyAvailableLabel.text = "-- / --";
			energyAvailableLabel.color = TextUtils.inactiveColor;
			return;
		}

		int current = hero.Energy;
		int max = hero.GetMaxEnergy ();
		energyAvailableLabel.text = CostUtils.LargeValueFormat (current) + "/" + CostUtils.LargeValueFormat (max);
		energyAvailableLabel.color = Color.white;

		// Energy above the maximum is clamped to a full bar: 120 of 100 gives 1.2, which is set to
		// 1.
		float sliderValue = (float)current / max;
		if (sliderValue > 1) {
			sliderValue = 1;
		}

		energySlider.value = sliderValue;
	}
}
