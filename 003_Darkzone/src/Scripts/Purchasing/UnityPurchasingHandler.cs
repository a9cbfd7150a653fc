/*
 * The store works with full product ids and the shop works with subtypes, and productPrefix
 * converts between the two. SetProductSKUs must come before Awake, which registers every SKU as a
 * consumable and starts Unity IAP initialisation. OnInitialized stores the controller and the
 * extensions, and from then on IsReady is true and Buy can start a store purchase. ProcessPurchase
 * turns a paid product back into a shop Purchase and runs a PurchaseTask. OnPurchaseResult then
 * either confirms the pending store purchase and reports success, or shows an error and reports
 * buyFailed to the callbacks.
 */
using System;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Analytics;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace Scripts.Purchasing
{
    /// <summary>
    /// Purchases through the Unity IAP store: the store takes the payment, then a PurchaseTask has
    /// the server check the receipt, and only the server's answer completes the purchase.
    /// </summary>
    public class UnityPurchasingHandler : IPurchasingHandler, IStoreListener
    {
        /// <summary>
        /// The key is looked up through LanguageContext in OnPurchaseResult when the server refuses
        /// a purchase the store has already charged for.
        /// </summary>
        [Translate("Your payment was taken but the purchase could not be completed. Please contact support.", false)]
        public const string purchaseNotCompleted = "purchase_not_completed";

        private readonly PurchasingHandlerCallbacks callbacks;
        private readonly string productPrefix;

        /// <summary>
        /// Full store product ids. Buy looks a product up by productPrefix plus the shop subtype,
        /// so a SKU is only found if it carries the prefix.
        /// </summary>
        private string[] productSKUs;
        /// <summary>
        /// True from UnityPurchasing.Initialize until OnInitialized or OnInitializeFailed, which
        /// keeps Awake from starting a second initialisation.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// Set only in OnInitialized, and IsReady needs both this field and extensions to be set.
        /// </summary>
        private IStoreController controller;
        private IExtensionProvider extensions;

        public UnityPurchasingHandler(PurchasingManager manager, PurchasingHandlerCallbacks callbacks, string productPrefix)
        {
            this.callbacks = callbacks;
            this.productPrefix = productPrefix;
        }

        public void SetProductSKUs(string[] productSKUs)
        {
            this.productSKUs = productSKUs;
        }

        public bool IsReady()
        {
            return controller != null && extensions != null;
        }

        /// <summary>
        /// Nothing happens when the store is ready, when initialisation is under way, or before
        /// SetProductSKUs. After a failed initialisation, initializing is reset, so a later call
        /// tries again.
        /// </summary>
        public void Awake()
        {
            if (IsReady() || initializing || productSKUs == null)
            {
                return;
            }

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string sku in productSKUs)
            {
                // Null or empty SKUs are skipped and never registered.
                if (!string.IsNullOrEmpty(sku))
                {
                    builder.AddProduct(sku, ProductType.Consumable);
                }
            }

            initializing = true;
            UnityPurchasing.Initialize(this, builder);
        }

        public bool Buy(string purchaseSubtype)
        {
            if (!IsReady())
            {
                LogUtils.LogWarning("UnityPurchasingHandler: store not ready, can't buy " + purchaseSubtype);
                return false;
            }

            // For example, prefix "pre_" and subtype "gems" look up the product "pre_gems".
            Product product = controller.products.WithID(productPrefix + purchaseSubtype);
            // An unknown or unpurchasable product returns false and starts nothing.
            if (product == null || !product.availableToPurchase)
            {
                LogUtils.LogError("UnityPurchasingHandler: no product to buy for " + purchaseSubtype);
                return false;
            }

            // True only means the store was asked; the outcome arrives later through
            // ProcessPurchase or OnPurchaseFailed.
            controller.InitiatePurchase(product);
            return true;
        }

        /// <summary>
        /// On success, priceFoundCallback gets the store's localized price text, the price as a
        /// float and the ISO currency code. priceNotFoundCallback may be null.
        /// </summary>
        public void GetPlatformPrice(Purchase purchase, PriceCallback priceFoundCallback, UnityAction priceNotFoundCallback)
        {
            Product product = IsReady() ? controller.products.WithID(productPrefix + purchase.Subtype) : null;
            // A store that knows no price for the product answers as if there were no product.
            if (product == null || product.metadata == null || string.IsNullOrEmpty(product.metadata.localizedPriceString))
            {
                if (priceNotFoundCallback != null)
                {
                    priceNotFoundCallback.Invoke();
                }
                return;
            }

            ProductMetadata metadata = product.metadata;
            // The store's decimal price is narrowed to float.
            priceFoundCallback(metadata.localizedPriceString, (float)metadata.localizedPrice, metadata.isoCurrencyCode);
        }

        public void ClearEvents()
        {
            // The handler keeps no listeners of a session; a purchase under way still completes.
        }

        /// <summary>
        /// Before initialisation this returns default(T), which is null for a reference type.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension
        {
            return extensions != null ? extensions.GetExtension<T>() : default(T);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            initializing = false;
            this.controller = controller;
            this.extensions = extensions;
        }

        /// <summary>
        /// IsReady stays false, and resetting initializing lets Awake retry.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            initializing = false;
            LogUtils.LogError("UnityPurchasingHandler: store initialisation failed - " + error);
        }

        /// <summary>
        /// The store took the payment. The purchase stays pending in the store until the server
        /// has accepted its receipt.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // The product id with productPrefix stripped gives the shop subtype.
            string subtype = GetSubtype(e.purchasedProduct);
            Shop shop = GameManager.Instance.InstanceManager.Shop;
            Purchase purchase = shop.GetPurchase(subtype);

            PurchaseTask task = new PurchaseTask(purchase, e);
            // If the shop has no purchase for the subtype, or the task does not execute, buyFailed
            // gets the event with a possibly null purchase, and the payment stays unconfirmed.
            if (purchase == null || !task.Execute())
            {
                callbacks.buyFailed(new MobilePurchaseEventArgs(PurchaseEventType.Fail, purchase, e), productPrefix, PurchaseFailureReason.Unknown);
                return PurchaseProcessingResult.Pending;
            }

            // The server's answer arrives through OnPurchaseResult.
            task.PurchaseResultEvent += OnPurchaseResult;
            // Pending is returned here as well, because confirmation happens only in
            // OnPurchaseResult after the server accepts.
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // The subtype is given without productPrefix, as GetSubtype derives it.
            callbacks.purchaseFailed(GetSubtype(product), failureReason);
        }

        private void OnPurchaseResult(object sender, EventArgs e)
        {
            // Event args that are not MobilePurchaseEventArgs are ignored.
            MobilePurchaseEventArgs args = e as MobilePurchaseEventArgs;
            if (args == null)
            {
                return;
            }

            Product product = args.UnityPurchaseEventArg.purchasedProduct;
            // On a server refusal the purchase is not confirmed; the error box's close result goes
            // to supportResult before buyFailed runs.
            if (args is MobilePurchaseFailEventArgs)
            {
                NotificationBox box = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
                    LanguageContext.GetScriptLanguageEntry(purchaseNotCompleted), NotificationStyle.Error);
                if (box != null)
                {
                    box.ResultEvent += callbacks.supportResult;
                }
                callbacks.buyFailed(args, productPrefix, PurchaseFailureReason.Unknown);
                return;
            }

            // Only here, after the server accepted, is the store purchase confirmed; analytics and
            // the success callback follow.
            controller.ConfirmPendingPurchase(product);
            AnalyticsEventsManager.Get().SendRealPurchase(product, GetPremiumGained(args.Purchase));
            callbacks.handleGeneralPurchaseSuccess(args.Purchase);
        }

        /// <summary>
        /// A null product gives an empty string. With prefix "pre_", the id "pre_gems" gives
        /// "gems", and an id without the prefix, such as "gems", comes back unchanged.
        /// </summary>
        private string GetSubtype(Product product)
        {
            string id = product != null ? product.definition.id : string.Empty;
            return id.StartsWith(productPrefix, StringComparison.Ordinal) ? id.Substring(productPrefix.Length) : id;
        }

        /// <summary>
        /// This adds up the quantities of every reward currency whose subtype is the premium
        /// currency key. For example, entries of 100 and 50 give 150, and a purchase without a
        /// reward gives 0.
        /// </summary>
        private static long GetPremiumGained(Purchase purchase)
        {
            long premium = 0;
            if (purchase.Reward == null)
            {
                return premium;
            }

            string premiumKey = EnumUtils.GetCurrencyKey(Currency.PremiumCurrency);
            foreach (Currency currency in purchase.Reward.GetCurrencies())
            {
                if (premiumKey.Equals(currency.Subtype))
                {
                    premium += currency.Quantity;
                }
            }
            return premium;
        }
    }
}
