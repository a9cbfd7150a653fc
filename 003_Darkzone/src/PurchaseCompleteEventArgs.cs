using System;
using MeltaTro.Data;

/// <summary>
/// The outcome of a purchase and the shop purchase it was for.
/// </summary>
public class PurchaseCompleteEventArgs : EventArgs
{
	public PurchaseCompleteEventArgs(PurchaseEventType eventType, Purchase purchase)
	{
		EventType = eventType;
		Purchase = purchase;
	}

	public PurchaseEventType EventType { get; private set; }
	public Purchase Purchase { get; private set; }
}
