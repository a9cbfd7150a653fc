/*
 * Shows the rewards earned when an objective reaches a level. Init wraps the objective, its level
 * and the reward in an ObjectiveRewardToastEntry and queues it through QueuedToastPanel, whose
 * ToastStart passes the oldest entry to SetDetails. SetDetails rebuilds the list with one row per
 * currency, one row for hero xp when it is positive, and one row for power when the objective has
 * current power. IsActionResponse is true, so ToastAreaPanel places this toast ahead of the toasts
 * already queued.
 */
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BelsaNex.ClientUnity.Localization;

/// <summary>
/// Read-only data for one queued display, holding exactly what SetDetails reads.
/// </summary>
public class ObjectiveRewardToastEntry {
	public readonly Objective objective;
	public readonly int objectiveLevel;
	public readonly Reward reward;
	public ObjectiveRewardToastEntry(Objective objective, int objectiveLevel, Reward reward) {
		this.objective = objective;
		this.objectiveLevel = objectiveLevel;
		this.reward = reward;
	}
}

public class ObjectiveRewardCollectedToastPanel : QueuedToastPanel<ObjectiveRewardToastEntry> {

	public Transform rewardListTransform;
	public GameObject rewardListComponent;

	/** A record of objects that we generate. **/
	private List<GameObject> scrollElements = new List<GameObject>();

	public override bool IsActionResponse {
		get {
			return true;
		}
	}

	public void Init( Objective objective, int objectiveLevel, Reward reward ) {
		ObjectiveRewardToastEntry entry = new ObjectiveRewardToastEntry(objective, objectiveLevel, reward);
		Enqueue (entry);
	}

	protected override void SetDetails( ObjectiveRewardToastEntry entry ) {
		Clear ();

		// Loop through all currency entries and display them.
		List<Currency> currencies = entry.reward.GetCurrencies();
		for( int i=0; i<currencies.Count; i++ ) {
			Currency currency = currencies[i];
			
			// Instantiating with a parent keeps the prefab's local transform. Scale is then forced
			// to one and z to zero, as ToastAreaPanel does for toasts, so rows stay at the list's
			// depth.
			GameObject currencyReward = GameObject.Instantiate( rewardListComponent, this.rewardListTransform);
			scrollElements.Add( currencyReward );
			currencyReward.transform.localScale = Vector3.one;
			currencyReward.transform.localPosition = new Vector3( currencyReward.transform.localPosition.x, currencyReward.transform.localPosition.y, 0 );

			CurrencyRewardPanel currencyPanel = currencyReward.GetComponent<CurrencyRewardPanel>();
			currencyPanel.currencyIcon.sprite = ResourceManager.GetCurrencySpriteResource( EnumUtils.GetCurrencySpriteName(currency.Subtype) );
			currencyPanel.currencyValue.text = TextUtils.DisplayShortenedValue(currency.Quantity);
		}

		// Display the xp reward, if there is one.
		long xpReward = entry.reward.HeroXpGain;
		if ( xpReward > 0 ) {
			GameObject currencyReward = GameObject.Instantiate( rewardListComponent, this.rewardListTransform);
			scrollElements.Add( currencyReward );
			currencyReward.transform.localScale = Vector3.one;
			currencyReward.transform.localPosition = new Vector3( currencyReward.transform.localPosition.x, currencyReward.transform.localPosition.y, 0 );

			CurrencyRewardPanel currencyPanel = currencyReward.GetComponent<CurrencyRewardPanel>();
			currencyPanel.currencyIcon.sprite = ResourceManager.GetRewardSpriteResource( "icon_reward_xp" );
			currencyPanel.currencyValue.text = TextUtils.DisplayShortenedValue(xpReward);
		}

		// Display the power gained at this level.
		if ( entry.objective.GetCurrentPower() > 0 ) {
			// The power shown is the gain from this level alone. If level 3 gives 500 and level 2
			// gives 350, the row shows 150. At level 1 or below, the level's full power gain is
			// shown.
			long powerReward = 0;
			int objectiveLevel = entry.objectiveLevel;
			ObjectiveLevel desiredLevelInfo = entry.objective.GetLevelAt( objectiveLevel );
			if(objectiveLevel > 1){

				ObjectiveLevel previousLevelInfo = entry.objective.GetLevelAt( objectiveLevel - 1 );
				powerReward = desiredLevelInfo.GetPowerGain() - previousLevelInfo.GetPowerGain();
			}
			else{
				powerReward = desiredLevelInfo.GetPowerGain();
			}

			GameObject currencyReward = GameObject.Instantiate( rewardListComponent, this.rewardListTransform);
			scrollElements.Add( currencyReward );
			currencyReward.transform.localScale = Vector3.one;
			currencyReward.transform.localPosition = new Vector3( currencyReward.transform.localPosition.x, currencyReward.transform.localPosition.y, 0 );

			CurrencyRewardPanel currencyPanel = currencyReward.GetComponent<CurrencyRewardPanel>();
			currencyPanel.currencyIcon.sprite = ResourceManager.GetRewardSpriteResource( "icon_reward_power" );
			currencyPanel.currencyValue.text = TextUtils.DisplayShortenedValue(powerReward);
		}
	}

	/// <summary>
	/// Destroys every row created for the previous entry.
	/// </summary>
	private void Clear() {
		UnityUtils.ClearGameObjectList( scrollElements );
	}
}
