using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;
using UnityEngine.Purchasing;

/// <summary>
/// A store purchase the server refused, with the server's error.
/// </summary>
public class MobilePurchaseFailEventArgs : MobilePurchaseEventArgs
{
	public MobilePurchaseFailEventArgs(Purchase purchase, PurchaseEventArgs unityPurchaseEventArg, Error error) : base(PurchaseEventType.Fail, purchase, unityPurchaseEventArg)
	{
		Error = error;
	}

	public Error Error { get; private set; }
}
