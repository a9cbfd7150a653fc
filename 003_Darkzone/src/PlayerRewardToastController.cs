/*
 * Queues reward toasts and shows the premium-currency amount from each reward through one reused
 * toast panel. A toast is queued only when the current player has a controller. The queue is
 * flushed at once unless a video is showing. When a rewarded video ad closes, the flush is posted
 * through MessageQueue to run on the main thread.
 */
using UnityEngine;
using System.Collections.Generic;

using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Threading.Messaging;

public class PlayerRewardToast {
	public readonly Reward reward;
	public readonly RewardSource source;
	
	public PlayerRewardToast(Reward reward, RewardSource source) {
		this.reward = reward;
		this.source = source;
	}
}

public class PlayerRewardToastController : MonoBehaviour {
	public List<PlayerRewardToast> toasts;

	public GameObject premiumCurrencyToastPrefab;
	
	private GameObject premiumCurrencyToast;
	
	public PlayerRewardToastController() {
		toasts = new List<PlayerRewardToast>();
	}
	
	public void OnEnable() {
		IronSourceEvents.onRewardedVideoAdClosedEvent += OnVideoClosed;
	}

	public void OnDisable() {
		IronSourceEvents.onRewardedVideoAdClosedEvent -= OnVideoClosed;
	}
	
	/// <summary>
	/// A toast added while the player has no controller is dropped. One added during a video waits
	/// in the list until OnVideoClosed flushes it.
	/// </summary>
	public void AddToast(PlayerRewardToast toast) {
		Player player = Player.GetCurrentPlayer();
		if (player.Controller != null) {
			toasts.Add(toast);
			PlayerController playerController = player.Controller;
			if (!playerController.isVideoShowing) {
				ShowToasts();
			}
		}
	}

	public void ShowToasts() {
		for (int i = 0; i < toasts.Count; i++) {
			PlayerRewardToast toast = toasts[i];
			ShowToast(toast);
		}
		
		// The list is cleared after the loop, so every queued toast is handled once, including
		// those skipped for having no premium currency.
		toasts.Clear();
	}
	
	private void ShowToast(PlayerRewardToast toast) {
		// The toast object is created on first use and then reused, so successive toasts
		// re-initialise the same panel.
		if (premiumCurrencyToast == null) {
			premiumCurrencyToast = Object.Instantiate(premiumCurrencyToastPrefab);
		}

		PremiumCurrencyToastPanel panel = premiumCurrencyToast.GetComponent<PremiumCurrencyToastPanel>();
		
		Currency currency = toast.reward.GetCurrencies().Get<Currency>(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency));
		// Rewards without premium currency produce no toast.
		if (currency == null) {
			return;
		}
			
		panel.Init(currency.Quantity);
		ToastAreaPanel.BeginDisplay(panel);
	}

	/// <summary>
	/// The ad event may arrive off the main thread; MessageQueue.Invoke defers ShowToasts so Unity
	/// objects are touched from the main thread.
	/// </summary>
	private void OnVideoClosed() {
		MessageQueue.Invoke(ShowToastsOnMainThread);
	}
	
	private void ShowToastsOnMainThread(object sender, System.EventArgs e) {
		ShowToasts();
	}
}
