/*
 * Contract for an in-app purchasing service built on Unity IAP. It takes the product SKUs, reports
 * readiness, starts purchases by subtype and looks up platform prices.
 */
using MeltaTro.Data;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace Scripts.Purchasing
{
    public interface IPurchasingHandler
    {
        void SetProductSKUs(string[] productSKUs);

        bool IsReady();
        
        void Awake();
        
        bool Buy(string purchaseSubtype);


        /// <summary>
        /// Answers through one of two callbacks. The found callback gets the localised price text,
        /// the numeric price and the ISO currency code. Otherwise the not-found callback runs.
        /// </summary>
        void GetPlatformPrice(Purchase purchase, PriceCallback priceFoundCallback, UnityAction priceNotFoundCallback);
        
        void ClearEvents();
        
        T GetExtension<T>() where T : IStoreExtension;
    }
    
    public delegate void PriceCallback(string localisedPrice, float price, string isoCurrencyCode);
}
