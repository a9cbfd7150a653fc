/*
 * Fills the window shown after a purchase or claim. Init sets a "Purchased!" or "Claimed!" header
 * and the reward sprite, and writes the premium currency amount into one of two panels. It then
 * spawns a row for the high-roller key, each non-premium currency and each item, tracking every
 * row in spawnedPrefabs. OnDisable hides the panels and destroys those rows, so each Init starts
 * from an empty list. OnEnable snaps the scroll view after the frame ends.
 */
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ShopPurchaseCompletePanel : WindowPanel {
    
    [Translate("{0} Purchased!", false)]
    public const string purchasedText = "purchased_header";
    [Translate("{0} Claimed!", false)] 
    public const string claimedText = "claimed_header";

    /// <summary>
    /// Rows created by Init; cleared in OnDisable so reopening the window does not stack old rows.
    /// </summary>
    private List<GameObject> spawnedPrefabs = new List<GameObject>();
	
	public Text itemName;

	public GameObject rewardPanels;
	public Image rewardImage; 

	public GameObject rewardPackPanel;
	public GameObject rewardShardsPanel;

    public Text shardsPanelShardsValue;
    public Text packPanelShardsValue;

    public GameObject spawnablePrefab;
    public Transform spawnableArea;
	public GameObject scrollingPanel;

    public void Init(Purchase purchase, bool isPurchase) {
        Player player = Player.GetCurrentPlayer();
		Reward reward = purchase.Reward;

	    // The Steam DLC claim path passes false, giving "{0} Claimed!"; store purchases pass true,
	    // giving "{0} Purchased!". {0} is the localized purchase name.
	    string label = isPurchase ? purchasedText.GetScriptLanguageEntry() : claimedText.GetScriptLanguageEntry();
        itemName.text = string.Format(label, purchase.Name.GetServerLanguageEntry());	

		rewardImage.sprite = ResourceManager.GetPurchaseRewardSpriteResource(EnumUtils.GetPurchaseRewardSpriteByType(purchase.Subtype));

        List<Currency> currencyList = reward.GetCurrencies();

		// Without RequireUnlock the shards panel shows quantity plus currency name; with it the
		// pack panel shows quantity only. If several currencies match the premium key the last one
		// wins, and if none match the text keeps its previous value.
		if (!purchase.RequireUnlock) {
			rewardShardsPanel.SetActive(true);
			for (int i = 0; i < currencyList.Count; i++) {
			  string key = EnumUtils.GetCurrencyKey(MeltaTro.Data.Currency.PremiumCurrency);
			  if (currencyList[i].Subtype == key) {
				  shardsPanelShardsValue.text = CostUtils.LargeValueFormat(currencyList[i].Quantity) + " " + currencyList[i].Name.GetServerLanguageEntry();                 
			  }
			}
		} else {   
			rewardPackPanel.SetActive(true);
			for (int i = 0; i < currencyList.Count; i++)
			{
				string key = EnumUtils.GetCurrencyKey(MeltaTro.Data.Currency.PremiumCurrency);
				if (currencyList[i].Subtype == key)
				{
					packPanelShardsValue.text = CostUtils.LargeValueFormat(currencyList[i].Quantity);
				}
			}
		}

		rewardPanels.SetActive(true);

		/* 
			order of spawning
			
			High Roller Key
			Currency Rewards except Premium
			Item Rewards	
				
		*/

		if (!player.HighSpinEnabled && purchase.Tier >= 50) {
			// Same rule as the shop row: no HighSpinEnabled and tier 50 or more adds the key row
			// first.
			GameObject itemToAdd = UnityUtils.InstantiateFromPrefab(spawnablePrefab, spawnableArea);
			itemToAdd.GetComponent<ShopItemData>().SetHighRollerKey();
			spawnedPrefabs.Add(itemToAdd);
		}

		for (int i = 0; i < currencyList.Count; i++) {
			string key = EnumUtils.GetCurrencyKey(MeltaTro.Data.Currency.PremiumCurrency);
			// The premium currency is skipped here because the panel above already shows it.
			if (currencyList[i].Subtype != key) {
				GameObject itemToAdd = UnityUtils.InstantiateFromPrefab(spawnablePrefab, spawnableArea);
				itemToAdd.GetComponent<ShopItemData>().SetCurrency(currencyList[i]);
				spawnedPrefabs.Add(itemToAdd);
			}
		}

		List<Item> itemList = reward.GetItems();

		for (int i = 0; i < itemList.Count; i++) {
			GameObject itemToAdd = UnityUtils.InstantiateFromPrefab(spawnablePrefab, spawnableArea);
			itemToAdd.GetComponent<ShopItemData>().SetItem(itemList[i]);
			spawnedPrefabs.Add(itemToAdd);
		}
    }

	IEnumerator SnapScrollRect() {
		// Waiting for the end of the frame lets the spawned rows lay out first. Vector2.one puts
		// the scroll view at its top-right.
		yield return UnityUtils.WaitEndOfFrame;
		if (scrollingPanel != null) {
			scrollingPanel.gameObject.GetComponent<ScrollRect>().normalizedPosition = Vector2.one;
		}
	}

	public void OnEnable() {
		StartCoroutine(SnapScrollRect());
	}

	/// <summary>
	/// Resets everything Init turned on, so Init must be called again before the next showing.
	/// </summary>
	public void OnDisable() {
		rewardPackPanel.SetActive(false);
		rewardShardsPanel.SetActive(false);
		rewardPanels.SetActive(false);
		UnityUtils.ClearGameObjectList(spawnedPrefabs);
	}

	public void OnOkClick() {
		ActivityManager.Back(true);
	}

	public override bool BlockInput() {
		return true;
	}

}
