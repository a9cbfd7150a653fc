/*
 * Runs in-app purchases through one persistent instance, which hands the store work to a
 * UnityPurchasingHandler built with its callbacks and the "dz_" product prefix. Awake creates the
 * handler, then sets its SKUs and wakes it once the shop lists SKUs, polling every 0.2 seconds
 * until it does. Buy marks a purchase in progress, and the success or failure callbacks clear that
 * flag and raise OnBuySuccess or OnBuyFailed. A successful purchase grants its reward, marks the
 * matching sale, shows the completion panel and may enable high spins. Each new game session drops
 * all subscribers, so listeners must subscribe again after session init.
 */
using System;
using System.Collections;
using System.Diagnostics;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace Scripts.Purchasing {
	public class PurchasingManager : MonoBehaviour {
		[Translate("In-app purchases are currently disabled on this device. Please check your device settings to remove this restriction.", false)]
		public const string premiumShopPurchasesDisabled = "premium_shop_purchases_disabled";
		[Translate("You have unclaimed DLC available on this steam account, would you like to claim it now?", false)]
		public const string unclaimedDLC = "unclaimed_dlc";
		/// <summary>
		/// Purchases with a Tier at or above this enable high spins: tier 50 does, tier 49 does
		/// not.
		/// </summary>
		public const int HighRollerUnlockTier = 50;


		// Events
		public delegate void BuySuccess(Purchase purchase);
		public delegate void BuyFailed(string subtype, PurchaseFailureReason purchaseFailedReason);

		public static event Action OnPurchasingInit;
		public static PurchasingManager instance = null;

		public event BuySuccess OnBuySuccess;
		public event BuyFailed OnBuyFailed;

		private IPurchasingHandler purchasingHandler;
		private bool purchaseInProgress;

		private void Awake () {
			if (instance == null) {
				instance = this;
			} else if (instance != this) {
				// A second copy destroys itself and returns before subscribing, so session events
				// and the handler are set up only once.
				Destroy (gameObject);
				return;
			}
			DontDestroyOnLoad (gameObject);

			GameClient.GetManager().OnSessionInitEvent += OnSessionInitEvent;

			CreatePurchasingHandler();

			// This fires once the handler exists, but the handler may still be waiting for SKUs,
			// so IsReady can still be false here.
			if (OnPurchasingInit != null) {
				OnPurchasingInit.Invoke();
			}
		}

		private void CreatePurchasingHandler() {
			var callbacks = CreateCallbacks();
			purchasingHandler = new UnityPurchasingHandler(this, callbacks, "dz_");
			AwakeWithSKUs();
		}

#region Awake for SKUs

		private void AwakeWithSKUs() {
			var productSKUs = GetProductSKUs();
			if (productSKUs != null) {
				AwakePurchasingManager(productSKUs);
			} else {
				// The shop may not have its SKUs yet, so the handler is only woken later by the
				// coroutine.
				StartCoroutine(WaitForProductSKUs());
			}
		}

		private IEnumerator WaitForProductSKUs() {
			var isWaiting = true;
			while (isWaiting) {
				var productSKUs = GetProductSKUs();
				if (productSKUs != null) {
					AwakePurchasingManager(productSKUs);
					isWaiting = false;
				} else {
					yield return UnityUtils.WaitPointTwoSecond;
				}
			}
		}

		private void AwakePurchasingManager(string[] productSKUs) {
			purchasingHandler.SetProductSKUs(productSKUs);
			purchasingHandler.Awake();
		}

#endregion

		private PurchasingHandlerCallbacks CreateCallbacks() {
			return new PurchasingHandlerCallbacks(
				new PurchasingHandlerCallbacks.HandleGeneralPurchaseSuccess(HandleGeneralPurchaseSuccess),
				new MessageBoxClosed(OnSupportResult),
				new PurchasingHandlerCallbacks.OnBuyFailed(MobileOnBuyFailed),
				new PurchasingHandlerCallbacks.OnPurchaseFailed(OnPurchaseFailed)
			);
		}

		public string[] GetProductSKUs()
		{
			var shop = GameManager.Instance.InstanceManager.Shop;
			return shop.ProductSKUs;
		}

		public bool IsAnyPurchaseInProgress() {
			return purchaseInProgress;
		}

		/// <summary>
		/// Returns false when there is no handler. The in-progress flag is set only when the
		/// handler accepts the request, and a success or failure callback clears it.
		/// </summary>
		public bool Buy(string purchaseSubtype) {
			if (purchasingHandler != null) {
				var networkHandler = GameManager.GetNetworkHandlerHelper();
				if (networkHandler != null) {
					// The packet handler is unpaused before the store flow begins.
					networkHandler.tcpHandler.PacketHandler.SetPaused(false);
				}
	
				var success = purchasingHandler.Buy(purchaseSubtype);
				if (success) {
					purchaseInProgress = true;
				}
				return success;
			}
			return false;
		}

		private void OnSupportResult(AbstractNotificationBox messageBox, NotificationBoxResult result) {
			var supportPanel = UIController.GetUIController().mainHudPanel.supportPanel;
			supportPanel.Init();
			ActivityManager.NewActivity(supportPanel, false);
		}

		private void HandleGeneralPurchaseSuccess(Purchase purchase) {
			LiveDebugLog("Starting general successful purchase handling");

			purchaseInProgress = false;

			var player = Player.GetCurrentPlayer();

			player.Controller.GrantReward(purchase.Reward, RewardSource.Purchase, 1L);

			var saleData = player.GetSaleData();
			// Only the first sale whose TargetPurchase matches the subtype is marked, because of
			// the break.
			foreach (var sale in saleData) {
				if (sale.TargetPurchase == purchase.Subtype) {
					sale.Purchased = true;
					break;
				}
			}

			var shopPurchaseCompletePanel = UIController.GetUIController().mainHudPanel.shopPurchaseCompletePanel;
			shopPurchaseCompletePanel.Init(purchase, true);
			ActivityManager.Show(shopPurchaseCompletePanel, PanelType.Page, false);

			if (OnBuySuccess != null) {
				OnBuySuccess.Invoke(purchase);
			}

			if (purchase.Tier >= HighRollerUnlockTier) {
				player.HighSpinEnabled = true;
			}
		}

		public void OnPurchaseFailed(string subtype, PurchaseFailureReason purchaseFailedReason) {
			purchaseInProgress = false;

			if (purchaseFailedReason == PurchaseFailureReason.UserCancelled) {
				LogUtils.LogWarning("PurchasingManager: OnBuyFailed - " + purchaseFailedReason);
			} else {
				LogUtils.LogError("PurchasingManager: OnBuyFailed - " + purchaseFailedReason);
			}

			if (OnBuyFailed != null) {
				OnBuyFailed.Invoke(subtype, purchaseFailedReason);
			}
		}

		public void GetPrice(string purchaseSubtype, PriceCallback priceFoundCallback, UnityAction priceNotFoundCallback) {
			var shop = GameManager.Instance.InstanceManager.Shop;
			var purchase = shop.GetPurchase(purchaseSubtype);

			if (purchase != null) {
				GetPrice(purchase, priceFoundCallback, priceNotFoundCallback);
			} else {
				LogUtils.LogError("Failed to find purchase for [purchaseSubtype=" + purchaseSubtype + "]");
				// An unknown subtype is reported through the not-found callback, so callers always
				// get an answer on this path.
				priceNotFoundCallback.Invoke();
			}
		}

		public void GetPrice(Purchase purchase, PriceCallback priceFoundCallback, UnityAction priceNotFoundCallback) {
			if (purchase == null) {
				LogUtils.LogError("Purchase supplied was null.");
				priceNotFoundCallback.Invoke();
				return;
			}

			// With no handler neither callback is invoked, so a caller waiting on one will not
			// hear back.
			if (purchasingHandler != null) {
				purchasingHandler.GetPlatformPrice(purchase, priceFoundCallback, priceNotFoundCallback);
			}
		}

		private void OnSessionInitEvent(IGameSession session) {
			ClearEvents();
		}

#region Platform Specific Call Backs

		private void MobileOnBuyFailed (MobilePurchaseEventArgs purchaseEventArgs, string productPrefix, PurchaseFailureReason purchaseFailedReason) {
			purchaseInProgress = false;

			if (OnBuyFailed != null)
			{
				var eventArgs = purchaseEventArgs.UnityPurchaseEventArg;
				// The store id carries the prefix, so it is cut off to get the subtype: with
				// prefix "dz_", the id "dz_gems" gives "gems". This runs only when someone has
				// subscribed.
				string subType = eventArgs.purchasedProduct.definition.id.Substring(productPrefix.Length);

				// Listeners always get PurchasingUnavailable here, not the reason passed in.
				OnBuyFailed.Invoke(subType, PurchaseFailureReason.PurchasingUnavailable);
			}
		}

#endregion

		private void ClearEvents() {
			OnBuySuccess = null;
			OnBuyFailed = null;

			if (purchasingHandler != null)
			{
				purchasingHandler.ClearEvents();
			}
		}

		public bool IsReady() {
			if (purchasingHandler != null) {
				return purchasingHandler.IsReady();
			}
			return false;
		}
		
		/// <summary>
		/// Expects Awake to have created the handler, since the call is made without a null check.
		/// </summary>
		public T GetExtension<T>() where T : IStoreExtension
		{
			return purchasingHandler.GetExtension<T>();
		}

		/// <summary>
		/// Calls to this method, along with the building of their argument, are left out of the
		/// build unless VERBOSE_LOGS is defined.
		/// </summary>
		[Conditional("VERBOSE_LOGS")]
		private void LiveDebugLog(string log) {
			LogUtils.Log(log);
		}

	}
}
