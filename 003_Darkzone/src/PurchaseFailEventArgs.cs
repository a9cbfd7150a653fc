using System;
using BelsaNex.ClientFramework.Net.Common;

/// <summary>
/// A purchase the server refused, by its purchase subtype, with the server's error.
/// </summary>
public class PurchaseFailEventArgs : EventArgs
{
	public PurchaseFailEventArgs(string purchaseSubtype, Error error)
	{
		PurchaseSubtype = purchaseSubtype;
		Error = error;
	}

	public string PurchaseSubtype { get; private set; }
	public Error Error { get; private set; }
}
