/*
 * Shows the currency rewards found after an enemy outpost is destroyed. Init wraps the reward in
 * an OutpostDestructionToastEntry and queues it. QueuedToastPanel's ToastStart then passes the
 * oldest entry to SetDetails, which clears the earlier rows and adds one CurrencyRewardPanel row
 * per currency. IsActionResponse is false, so ToastAreaPanel appends this toast to the end of its
 * queue rather than the front.
 */
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class OutpostDestructionToastEntry {
	public readonly Reward reward;

	public OutpostDestructionToastEntry(Reward reward) {
		this.reward = reward;
	}
}

public class OutpostDestructionRewardFoundToastPanel : QueuedToastPanel<OutpostDestructionToastEntry> {

	public Text titleText;

	public GameObject currencyRewardList;
	public GameObject currencyRewardPrefab;

	[Translate("Enemy outpost destroyed")]
	public const string outpostDestructionRewardReceived = "toast_outpost_destruction_reward_title";

	/** A record of objects that we generate. **/
	private List<GameObject> scrollElements = new List<GameObject>();

	public override bool IsActionResponse {
		get {
			return false;
		}
	}

	public void Init( Reward reward ) {
		OutpostDestructionToastEntry entry = new OutpostDestructionToastEntry(reward);
		Enqueue (entry);
	}
		
	protected override void SetDetails( OutpostDestructionToastEntry detailsData ) {
		Clear ();


		// Loop through all currency entries and display them.
		List<Currency> currencies = detailsData.reward.GetCurrencies();
		// An empty currency list leaves the toast with no rows at all.
		for( int i=0; i<currencies.Count; i++ ) {
			Currency currency = currencies[i];
			
			GameObject currencyReward = GameObject.Instantiate( currencyRewardPrefab );
			scrollElements.Add( currencyReward );
			// SetParent keeps the row's world transform, so the local scale is reset to one
			// afterward.
			currencyReward.transform.SetParent( this.currencyRewardList.transform );
			currencyReward.transform.localScale = Vector3.one;

			CurrencyRewardPanel currencyPanel = currencyReward.GetComponent<CurrencyRewardPanel>();
			currencyPanel.currencyIcon.sprite = ResourceManager.GetCurrencySpriteResource( EnumUtils.GetCurrencySpriteName(currency.Subtype) );
			currencyPanel.currencyValue.text = TextUtils.DisplayShortenedValue(currency.Quantity);
		}
	}
		
	private void Clear() {
		UnityUtils.ClearGameObjectList( scrollElements );
	}
}
