/*
 * Immutable record of one Steam DLC: its app id, the purchase subtype it maps to, whether it can
 * still be purchased, and the received-player string. Anything not purchasable counts as claimed.
 */
using UnityEngine;

public class SteamDLCData {
	int appID;
	string purchaseSubtype;
	bool purchaseAvailable;
	string receivedPlayerString;

	public SteamDLCData(int appID, string purchaseSubtype, bool purchaseAvailable, string receivedPlayerString) {
		this.appID = appID;
		this.purchaseSubtype = purchaseSubtype;
		this.purchaseAvailable = purchaseAvailable;
		this.receivedPlayerString = receivedPlayerString;
	}

	public bool IsClaimed() {
		return !purchaseAvailable;
	}

	public string GetDLCOwner() {
		return receivedPlayerString;
	}

	public int GetAppID() {
		return appID;
	}

	public string GetPurchaseSubtype() {
		return purchaseSubtype;
	}
}
