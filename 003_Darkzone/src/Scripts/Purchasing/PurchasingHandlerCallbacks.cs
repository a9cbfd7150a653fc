using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using UnityEngine.Purchasing;

namespace Scripts.Purchasing
{
    /// <summary>
    /// What a purchasing handler reports back to the PurchasingManager that made it.
    /// </summary>
    public class PurchasingHandlerCallbacks
    {
        /// <summary>
        /// The server accepted a paid purchase; its reward is to be granted.
        /// </summary>
        public delegate void HandleGeneralPurchaseSuccess(Purchase purchase);

        /// <summary>
        /// The store took the payment but the server refused the purchase.
        /// </summary>
        public delegate void OnBuyFailed(MobilePurchaseEventArgs purchaseEventArgs, string productPrefix, PurchaseFailureReason purchaseFailedReason);

        /// <summary>
        /// The store did not take the payment.
        /// </summary>
        public delegate void OnPurchaseFailed(string subtype, PurchaseFailureReason purchaseFailedReason);

        public readonly HandleGeneralPurchaseSuccess handleGeneralPurchaseSuccess;
        public readonly MessageBoxClosed supportResult;
        public readonly OnBuyFailed buyFailed;
        public readonly OnPurchaseFailed purchaseFailed;

        public PurchasingHandlerCallbacks(HandleGeneralPurchaseSuccess handleGeneralPurchaseSuccess, MessageBoxClosed supportResult,
            OnBuyFailed buyFailed, OnPurchaseFailed purchaseFailed)
        {
            this.handleGeneralPurchaseSuccess = handleGeneralPurchaseSuccess;
            this.supportResult = supportResult;
            this.buyFailed = buyFailed;
            this.purchaseFailed = purchaseFailed;
        }
    }
}
