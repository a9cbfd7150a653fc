/// <summary>
/// Misc notification carrying the purchase subtype and an integer duration, both parsed from the
/// notification data.
/// </summary>
public class SaleAvailableMiscNotification : MiscNotification {
	public string purchaseSubtype;
	public int duration;

	public SaleAvailableMiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.purchaseSubtype = this.ParseString("purchase_subtype");
		this.duration = this.ParseInt("duration");
	}
}
