/*
 * Drives the attack-intensity controls of the invader attack panel: a slider picks how many
 * chained hits to send, and the panel shows the hit count, the energy those hits cost and whether
 * the deploy and max-hits buttons are usable. UpdatePanel is the shared refresh path. It styles
 * the panel by where the player's hero is, caps the slider at the hits the hero can afford and the
 * chain stat allows, then recomputes text and button states. OnEnable and the player events feed
 * that path, and slider moves rerun only the cost step. Init supplies the location whose monster
 * energy cost every calculation reads.
 */
using System;

using UnityEngine;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using UnityEngine.UI;
using MeltaTro.Scene;

public class InvaderAttackAttackContainer : MonoBehaviour
{

	/// <summary>
	/// Its value is read as the chain length; its maxValue is set in SetupSliderSteps.
	/// </summary>
	public Slider attackIntensitySlider;
	public Text hitsCount;
	public Text energyCost;
	public Button addMaxHitsButton;
	public Button deployHeroButton;
	public Text attackIntensityLabel;

	/// <summary>
	/// Set by Init; every cost calculation reads its MonsterEnergyCost, so it must be set before
	/// UpdatePanel runs.
	/// </summary>
	private Location location;

	/// <summary>
	/// Each key below is looked up through LanguageContext; the attribute holds its default text.
	/// </summary>
	[Translate("Chain:")]
	public const string chain = "invader_chain";

	[Translate("SET ATTACK INTENSITY")]
	public const string setAttackIntensity = "invader_set_attack_intensity";

	[Translate("NOT ENOUGH ENERGY")]
	public const string notEnoughEnergy = "invader_not_enough_energy";

	void OnEnable ()
	{
		UpdatePanel(Player.GetCurrentHero());
		// Slider changes only recompute hits and cost, not the slider range.
		attackIntensitySlider.onValueChanged.AddListener((float value) => 
		{ 
			OnSliderValueChange(); 
		});
		addMaxHitsButton.onClick.AddListener (OnAddMaxHitsClick);

		PlayerEvents playerEvents = PlayerEvents.Get ();
		if (playerEvents != null) {
			playerEvents.HeroSkillEvent += OnHeroSkillEvent;
			playerEvents.HeroEnergyChangedEvent += OnHeroEnergyChangedEvent;
		}
	}

	void OnDisable ()
	{
		// Removing the listeners undoes OnEnable's registrations, so each enable starts with one
		// handler instead of stacking another every time.
		attackIntensitySlider.onValueChanged.RemoveAllListeners ();
		addMaxHitsButton.onClick.RemoveAllListeners ();

		PlayerEvents playerEvents = PlayerEvents.Get ();
		if (playerEvents != null) {
			playerEvents.HeroSkillEvent -= OnHeroSkillEvent;
			playerEvents.HeroEnergyChangedEvent -= OnHeroEnergyChangedEvent;
		}
	}

	public void Init (Location location, Hero hero)
	{
		this.location = location;
		UpdatePanel(hero);
	}

	/// <summary>
	/// Order matters: StyleAttackPanel sets a baseline from the hero's location, SetupSliderSteps
	/// fixes the range, and UpdateHitsAndCost runs last so its energy check can override that
	/// baseline. A null hero maps to energy -1, which is below any non-negative per-hit cost and so
	/// reads as not enough energy.
	/// </summary>
	private void UpdatePanel (Hero hero)
	{
		StyleAttackPanel ();
		SetupSliderSteps (hero);
		int heroEnergy = hero != null ? hero.GetEnergy () : -1;
		UpdateHitsAndCost (heroEnergy);
	}

	private void StyleAttackPanel ()
	{
		Player player = Player.GetCurrentPlayer ();
		// Every location listed here except PrimaryHeroStructure turns the controls off; a value
		// not listed leaves the styling untouched.
		switch (player.GetHeroLocation ()) {
		case HeroLocationType.PrimaryHeroStructure:
			StylePanel (true);
			break;
		case HeroLocationType.NoHero:
		case HeroLocationType.Hospital:
		case HeroLocationType.March:
		case HeroLocationType.Captured:
			StylePanel (false);
			break;
		}
	}

	private void StylePanel (bool isAvailable)
	{
		attackIntensitySlider.interactable = isAvailable;
		attackIntensityLabel.color = isAvailable ? TextUtils.orangeColor : TextUtils.inactiveColor;

		ButtonType addHitsButtonType = isAvailable ? ButtonType.TinyFantasy : ButtonType.Disabled;
		ButtonUtils.ChangeButtonType (addHitsButtonType, addMaxHitsButton);

		ButtonType deployButtonType = isAvailable ? ButtonType.BadassBlack : ButtonType.Disabled;
		ButtonUtils.ChangeButtonType (deployButtonType, deployHeroButton);
	}

	private void SetupSliderSteps (Hero hero)
	{
		Player player = Player.GetCurrentPlayer ();
		HeroLocationType locationType = player.GetHeroLocation ();
		// A hero away from its primary structure cannot attack, so the range collapses to zero
		// hits.
		if (locationType != HeroLocationType.PrimaryHeroStructure) {
			attackIntensitySlider.maxValue = 0.0f;
			return;
		}

		// Per-hit cost is the location's monster energy cost scaled by the player's hunt energy
		// modifier stat. If that cost is zero, the division gives infinity and the Math.Min clamp
		// keeps the cast at int.MaxValue.
		Stat heroAttackEnergyCostModifierStat = Player.GetCurrentPlayer().CalculateStat("hunt_energy_modifier");
		// Keeps the fractional per-hit cost, matching the total that UpdateHitsAndCost rounds up.
		double heroEnergyCost = location.MonsterEnergyCost * heroAttackEnergyCostModifierStat.CalculateValue();
		// Rounds down: 50 energy at 7.5 per hit gives 6 hits.
		int maxHitsBasedOnEnergy = (int) Math.Min (Math.Floor (hero.Energy / heroEnergyCost), int.MaxValue);

		Stat heroAttackChainLimitStat = Player.GetCurrentPlayer ().CalculateStat ("hero_hunting_chain");
		int maxChainAttackBasedOnModifier = (int)heroAttackChainLimitStat.CalculateValue ();
		// The chain stat caps the count: 6 affordable hits with a chain limit of 4 gives a maximum
		// of 4.
		if (maxChainAttackBasedOnModifier < maxHitsBasedOnEnergy) {
			maxHitsBasedOnEnergy = maxChainAttackBasedOnModifier;
		}

		attackIntensitySlider.maxValue = maxHitsBasedOnEnergy;
	}

	private void UpdateHitsAndCost (int heroEnergy)
	{
		Player player = Player.GetCurrentPlayer ();
		HeroLocationType locationType = player.GetHeroLocation ();
		Stat heroAttackEnergyCostModifierStat = Player.GetCurrentPlayer().CalculateStat("hunt_energy_modifier");
		double cost = location.MonsterEnergyCost * heroAttackEnergyCostModifierStat.CalculateValue();
		// The cost of one hit is rounded up to a whole number, so at 7.5 per hit a hero with 7
		// energy falls into the not-enough-energy branch.
		int heroEnergyCost = (int) Math.Ceiling (cost);

		if (locationType != HeroLocationType.PrimaryHeroStructure || heroEnergy < heroEnergyCost) {
			
			// The energy check picks the message first, so a hero who is away and also short of
			// energy sees the energy message.
			string enegyKey = heroEnergy < heroEnergyCost ? notEnoughEnergy : "invader_hero_unavailable";
			attackIntensityLabel.text = LanguageContext.GetScriptLanguageEntry (enegyKey, null).ToUpper ();
			attackIntensityLabel.color = TextUtils.inactiveColor;

			attackIntensitySlider.interactable = false;
			// With the controls locked, the readout shows a chain of 1 and the cost of a single
			// hit.
			hitsCount.text = LanguageContext.GetScriptLanguageEntry (chain, null) + " " + 1;
			hitsCount.color = TextUtils.inactiveColor;
			energyCost.text = heroEnergyCost.ToString ();
			energyCost.color = TextUtils.inactiveColor;
			ButtonUtils.ChangeButtonType (ButtonType.Disabled, deployHeroButton);
			ButtonUtils.ChangeButtonType (ButtonType.Disabled, addMaxHitsButton);
		} else {
			attackIntensityLabel.color = TextUtils.orangeColor;
			attackIntensityLabel.text = LanguageContext.GetScriptLanguageEntry (setAttackIntensity, null);

			attackIntensitySlider.interactable = true;

			hitsCount.text = LanguageContext.GetScriptLanguageEntry (chain, null) + " " + attackIntensitySlider.value.ToString ();
			hitsCount.color = attackIntensitySlider.value < 1 ? TextUtils.inactiveColor : Color.white;

			// Total cost is rounded up once over all hits, not per hit: 3 hits at 7.5 give 22.5,
			// shown as 23 rather than 24.
			double totalCost = attackIntensitySlider.value * cost;
			int totalHeroEnergyCost = (int)Math.Ceiling (totalCost);
			energyCost.text = totalHeroEnergyCost.ToString ();
			energyCost.color = attackIntensitySlider.value < 1 ? TextUtils.inactiveColor : Color.white;

			// Below one hit there is nothing to deploy, so the count and cost use the inactive
			// colour and deploy is disabled.
			ButtonType deployButtonType = attackIntensitySlider.value < 1 ? ButtonType.Disabled : ButtonType.BadassBlack;
			ButtonUtils.ChangeButtonType (deployButtonType, deployHeroButton);

			// Max-hits is disabled once the slider already sits at its maximum.
			ButtonType addCostButtonType = attackIntensitySlider.value >= attackIntensitySlider.maxValue ? ButtonType.Disabled : ButtonType.TinyFantasy;
			ButtonUtils.ChangeButtonType (addCostButtonType, addMaxHitsButton);
		}
	}

	void OnSliderValueChange ()
	{
		Hero hero = Player.GetCurrentHero ();
		int heroEnergy = hero != null ? hero.GetEnergy () : -1;  
		UpdateHitsAndCost (heroEnergy);
	}

	void OnAddMaxHitsClick ()
	{
		// Setting the value fires onValueChanged when it changes, so the cost readout updates
		// through OnSliderValueChange.
		attackIntensitySlider.value = attackIntensitySlider.maxValue;
	}

	public int GetChainAttackValue ()
	{
		// The float value is truncated, so 3.7 would become 3.
		return (int)attackIntensitySlider.value;
	}

	/// <summary>
	/// Both player events rebuild the whole panel, slider range included, for the current hero;
	/// nothing happens once IsDestroyed is true.
	/// </summary>
	private void OnHeroEnergyChangedEvent (object sender, EventArgs e)
	{
		if (this.IsDestroyed ()) {
			return;
		}

		UpdatePanel (Player.GetCurrentHero ());
	}

	private void OnHeroSkillEvent (object sender, EventArgs e)
	{
		if (this.IsDestroyed ()) {
			return;
		}

		UpdatePanel (Player.GetCurrentHero ());
	}
}
