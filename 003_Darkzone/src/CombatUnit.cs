/*
 * Drives one unit slot in the combat view. It is given a display unit, then InitVisuals sets the
 * troop sprite, a full health slider, the starting count and a style material. SetLosses updates
 * the shown count during playback. The getters expose the initial, final and current quantities,
 * along with the tier and the defense flag. SetCombatUnitData must be called before InitVisuals or
 * any getter that reads the unit.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.UI;

public class CombatUnit : MonoBehaviour {

	public enum CombatUnitStyle { Player, EnemyPlayer, Alien, BlackOps,CrashedDropship }
	public Image backgroundImage;
	public Image unitImage;
	public Slider unitHealth;
	public Text unitCount;
	public Image sliderBackgroundImage;
	public Image sliderFillImage;
	private CombatDisplayUnit unitData;
	private bool isShownDead = false;
	/// <summary>
	/// Starts at the full quantity and changes only through SetLosses.
	/// </summary>
	private long currentValue = 0;

	public void SetCombatUnitData(CombatDisplayUnit unitData) {
		this.unitData = unitData;
		this.isShownDead = false;
		this.currentValue = unitData.unit.Quantity;
	}

	public void InitVisuals(CombatUnitStyle combatUnitStyle) {
		unitImage.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unitData.unit.Subtype));
		unitCount.text = TextUtils.DisplayShortenedValue(GetInitialValue());
		unitHealth.value = 1;
		// The same material goes on both the slider fill and its background; Player style, like
		// any unlisted style, gives null, which leaves Unity's default UI material.
		sliderFillImage.material = sliderBackgroundImage.material = GetCombatUnitStyleMaterial(combatUnitStyle);
	}

	private Material GetCombatUnitStyleMaterial(CombatUnitStyle combatUnitStyle) {
		MarchResources marchResources = ResourceManager.GetMarchResources();
		switch(combatUnitStyle) {
		case CombatUnitStyle.EnemyPlayer:
			return marchResources.defenderHueShift;
		case CombatUnitStyle.Alien:
			return marchResources.alienHueShift;
		case CombatUnitStyle.BlackOps:
			return marchResources.blackOpsHueShift;
		// Crashed dropships reuse the alien hue shift.
		case CombatUnitStyle.CrashedDropship:
			return marchResources.alienHueShift;
		default:
			return null;
		}
	}

	public UnitType GetCombatUnitType() {
		return unitData.unit.UnitType;
	}

	/// <summary>
	/// Damage counts from the initial quantity, not from the last call: with 500 units,
	/// SetLosses(120) shows 380, and a later SetLosses(200) shows 300.
	/// </summary>
	public void SetLosses(long damage) {
		currentValue = GetInitialValue() - damage;
		unitCount.text = TextUtils.DisplayShortenedValue(currentValue);
	}

	public long GetInitialValue() {
		return unitData.unit.Quantity;
	}

	/// <summary>
	/// The end-of-combat count, for example 500 units with 120 deaths gives 380.
	/// </summary>
	public long GetFinalValue() {
		return unitData.unit.Quantity - unitData.deathCount;
	}

	public long GetCurrentValue() {
		return currentValue;
	}

	public bool IsDefenseUnit() {
		return unitData.unit.IsDefenseUnit();
	}

	public int GetTier() {
		return unitData.unit.Tier;
	}

	/// <summary>
	/// Only stores the flag; nothing in this class reads it except IsShownDead.
	/// </summary>
	public void SetShowDead(bool value) {
		isShownDead = value;
	}

	public bool IsShownDead() {
		return isShownDead;
	}
}
