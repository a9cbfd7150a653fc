using BelsaNex.ClientUnity.Activity;

/// <summary>
/// Input-blocking panel. Its close button calls Close.
/// </summary>
public class ShopPurchasePendingPanel : WindowPanel {

	// button close routes to this
	public void Close() {
		ActivityManager.Close(true);
	}

	public override bool BlockInput() {
		return true;
	}

}
