/*
 * Shows the rewards of a collected mission as a toast. Init queues the mission; when
 * ToastAreaPanel starts this toast, ToastStart takes the oldest queued mission and rebuilds the
 * reward list from it. Each reward becomes an instance of rewardListComponent under
 * rewardListTransform and is recorded in scrollElements, so the next SetDetails can destroy it
 * first. Because IsActionResponse is true, ToastAreaPanel puts this toast at the front of its
 * queue when another toast is already showing.
 */
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BelsaNex.ClientUnity.Localization;

public class MissionRewardCollectedToastPanel : ToastPanel {

	public Transform rewardListTransform;
	/// <summary>
	/// Every instance of this object must carry a CurrencyRewardPanel component, because SetDetails
	/// reads that component from each row it creates.
	/// </summary>
	public GameObject rewardListComponent;

	/** A record of objects that we generate. **/
	private List<GameObject> scrollElements = new List<GameObject>();
	/** Events in this queue must be displayed before the system moves on to the current display event. **/
	private List<Mission> queue = new List<Mission>();

	

	public override CanvasGroup CanvasGroup {
		get {
			return GetComponent<CanvasGroup> ();
		}
	}

	public override RectTransform RectTransform {
		get {
			return GetComponent<RectTransform> ();
		}
	}

	public override bool IsActionResponse {
		get {
			return true;
		}
	}

	public void Init( Mission mission ) {
		Enqueue (mission);
	}
		
	private void Enqueue( Mission mission ) {
		queue.Add (mission);
	}

	public override void ToastStart() {

		// Only one mission is taken per start. If Init runs twice before a start, the second
		// mission stays queued for the next ToastStart.
		if (queue.Count > 0) {
			Mission mission = queue [0];
			SetDetails (mission);
			queue.RemoveAt (0);
		}

	}
		
	private void SetDetails( Mission mission ) {
		// Destroys the rows built for the previous mission, so rows do not pile up across
		// displays.
		Clear ();

		// Loop through all currency entries and display them.
		List<Currency> currencies = mission.Reward.GetCurrencies();
		foreach ( Currency currency in currencies ) {
			GameObject currencyReward = GameObject.Instantiate( rewardListComponent );
			scrollElements.Add( currencyReward );
			currencyReward.transform.SetParent( this.rewardListTransform );
			// SetParent keeps the row's world transform, so the local scale is reset to one to
			// match the list.
			currencyReward.transform.localScale = Vector3.one;

			CurrencyRewardPanel currencyPanel = currencyReward.GetComponent<CurrencyRewardPanel>();
			currencyPanel.currencyIcon.sprite = ResourceManager.GetCurrencySpriteResource( EnumUtils.GetCurrencySpriteName(currency.Subtype) );
			currencyPanel.currencyValue.text = TextUtils.DisplayShortenedValue(currency.Quantity);
		}

		// Display the xp reward, if there is one.
		long xpReward = mission.Reward.HeroXpGain;
		// A zero or negative xp gain adds no row.
		if ( xpReward > 0 ) {
			GameObject currencyReward = GameObject.Instantiate( rewardListComponent );
			scrollElements.Add( currencyReward );
			currencyReward.transform.SetParent( this.rewardListTransform );
			currencyReward.transform.localScale = Vector3.one;

			CurrencyRewardPanel currencyPanel = currencyReward.GetComponent<CurrencyRewardPanel>();
			currencyPanel.currencyIcon.sprite = ResourceManager.GetRewardSpriteResource( "icon_reward_xp" );
			currencyPanel.currencyValue.text = TextUtils.DisplayShortenedValue(xpReward);
		}

		// Loop through all Item entries and display them.
		List<Item> items = mission.Reward.GetItems();
		foreach ( Item item in items ) {
			GameObject currencyReward = GameObject.Instantiate( rewardListComponent );
			scrollElements.Add( currencyReward );
			currencyReward.transform.SetParent( this.rewardListTransform );
			currencyReward.transform.localScale = Vector3.one;

			CurrencyRewardPanel currencyPanel = currencyReward.GetComponent<CurrencyRewardPanel>();

			currencyPanel.currencyIcon.sprite = SpriteUtils.GetSprite (EnumUtils.GetItemTypeFromSubtype (item.Subtype));
			// Item rows use a fixed text tint and show the translated item name followed by the
			// quantity in white. For example, a quantity of 3 ends in "x3".
			currencyPanel.currencyValue.color = ColorExtensions.FromRGBHex (0xC3CEE6u);
			currencyPanel.currencyValue.text = LanguageContext.GetServerLanguageEntry (item.Name) + " <color=white>x" + item.Quantity + "</color>";
		}

	}

	private void Clear() {
		UnityUtils.ClearGameObjectList( scrollElements );
	}
}
