using MeltaTro.Data;
using UnityEngine.Purchasing;

/// <summary>
/// The outcome of a store purchase reported to the server, with the store's own purchase event.
/// </summary>
public class MobilePurchaseEventArgs : PurchaseCompleteEventArgs
{
	public MobilePurchaseEventArgs(PurchaseEventType eventType, Purchase purchase, PurchaseEventArgs unityPurchaseEventArg) : base(eventType, purchase)
	{
		UnityPurchaseEventArg = unityPurchaseEventArg;
	}

	public PurchaseEventArgs UnityPurchaseEventArg { get; private set; }
}
