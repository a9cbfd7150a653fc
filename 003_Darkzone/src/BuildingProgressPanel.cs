/*
 * Shows the name, level and upgrade progress of the structure in one slot of the player's current
 * home. Init resolves the structure, fills the labels and starts a once-per-second refresh of the
 * timer and slider. OnEnable and OnDisable attach and detach a structure event handler, which
 * redraws the level and progress when the event names this same structure (compared by reference).
 * OnDisable also cancels the repeating refresh, so after the panel is re-enabled the timer ticks
 * again only once Init runs again.
 */
using MeltaTro.Data;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class BuildingProgressPanel : MonoBehaviour
{

	public Text buildingNameText;
	public Text buildingLevelText;
	public Text timerText;
	public Slider progressSlider;
	public Animator animator;


	private Structure structure;

	public void Init(SlotInstance slot)
	{
		City city = Player.GetCurrentHome();
		structure = city.GetStructureBySlot(slot);
		buildingNameText.text = LanguageContext.GetServerLanguageEntry(structure.Name);
		// A level of zero or below shows the constructing text; otherwise the generic level text
		// is followed by a space and the number, so level 3 reads as that text plus " 3".
		buildingLevelText.text = structure.Level <= 0 ? BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("constructing") : BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + structure.Level;
		UpdateProgress();

		// The guard stops repeated Init calls from stacking a second repeating refresh on top of
		// the first.
		if (!IsInvoking("UpdateProgress"))
		{
			float DELAY = 1.0f;
			InvokeRepeating("UpdateProgress", DELAY, DELAY);
		}
	}

	private void OnEnable()
	{
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			session.GetPlayerEvents().StructureEvent += OnStructureEvent;
		}
	}

	private void OnDisable()
	{
		if (IsInvoking("UpdateProgress"))
		{
			CancelInvoke("UpdateProgress");
		}
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			session.GetPlayerEvents().StructureEvent -= OnStructureEvent;
		}
	}

	private void OnStructureEvent(object sender, EventArgs e)
	{
		if (this.IsDestroyed())
		{
			return;
		}
		StructureEventArgs args = e as StructureEventArgs;
		if (args == null)
		{
			return;
		}
		if (args.Structure == structure)
		{
			buildingLevelText.text = structure.Level <= 0 ? BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("constructing") : BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + structure.Level;
			UpdateProgress();
		}
	}

	private void UpdateProgress()
	{
		// With no structure the repeating refresh cancels itself instead of failing on every tick.
		if (structure == null)
		{
			CancelInvoke("UpdateProgress");
			return;
		}

		long upgradeTimeLeft = structure.GetUpgradeTimeRemaining();
		timerText.text = BelsaNex.ClientUnity.Data.Utils.TimeUtils.GetTimeDurationText(upgradeTimeLeft);

		long upgradeDuration = structure.GetUpgradeDuration();
		float progress = 1.0f;
		if (upgradeDuration > 0)
		{
			// Fraction of the upgrade already done: a 600 second upgrade with 150 seconds left
			// gives 1 - 150/600 = 0.75. A zero or negative duration keeps the slider full at 1.
			progress = 1.0f - (float)upgradeTimeLeft / upgradeDuration;
		}
		progressSlider.value = progress;
	}

	public bool IsInProgressStructure(Structure structure)
	{
		return structure == this.structure;
	}
}
