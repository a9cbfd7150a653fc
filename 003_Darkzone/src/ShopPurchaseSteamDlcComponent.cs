/*
 * Shows a purchase sold as Steam DLC. Init takes the DLC app id and ownership state: Bought shows
 * the claim button, any other state hides buy and claim. The price and value label stay hidden,
 * and a preview list of up to five reward rows is built. OnBuy leaves for the Steam store page.
 * OnClaim runs SteamClaimDlcTask; on success it shows the complete panel in claim mode and grants
 * the reward, otherwise it shows an error notification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

using Scripts.Purchasing;
using BelsaNex.ClientUnity.Activity;
using Game.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.UI;

public class ShopPurchaseSteamDlcComponent : ShopPurchaseBaseComponent {

	public Text shardText;
	public Button viewMoreButton;
	public Text viewMoreButtonLabel;

	public GameObject listObject;
	public GameObject itemRowComponent;

	public Text valueLabel;

	public Button claimButton;
	public Image claimSpinner;
	public Text claimText;
	public Image iconImage;

	/// <summary>
	/// App id used in the store URI, the claim task and the more-rewards view.
	/// </summary>
	private int steamDLCid;
	private SteamDlcPanel.dlcPurchaseState state;

	/// <summary>
	/// Overload, not an override of the base Init, so the base Init never runs here and the
	/// alliance and high-roller texts are not set.
	/// </summary>
	public void Init(Purchase purchase, int steamDLCid, SteamDlcPanel.dlcPurchaseState state) {
		this.purchase = purchase;
		this.steamDLCid = steamDLCid;
		this.state = state;

		if (state == SteamDlcPanel.dlcPurchaseState.Bought) {
			// show claim
			buyButton.gameObject.SetActive(false);
			claimButton.gameObject.SetActive(true);

		} else {
			// With any state other than Bought both buttons are hidden, so nothing here ever makes
			// the buy button visible.
			buyButton.gameObject.SetActive(false);
			claimButton.gameObject.SetActive(false);
		}
		viewMoreButton.gameObject.SetActive(false);

		productName.text = GetProductName();

		priceText.gameObject.SetActive(false);
		// No store price is requested for DLC rows, so the spinner is turned off rather than left
		// waiting.
		priceSpinner.gameObject.SetActive(false);
		valueLabel.gameObject.SetActive(false);

		iconImage.sprite = ResourceManager.GetPurchaseRewardSpriteResource(EnumUtils.GetPurchaseRewardSpriteByType(purchase.Subtype));
		
		// Only affects buyButton and its spinner; claimButton's spinner and text are untouched
		// here.
		SetButtonState(true);

		Reward reward = purchase.Reward;
		List<Currency> currencyList = reward.GetCurrencies();
		if (shardText != null) {
			for (int i = 0; i < currencyList.Count; i++) {
				// If several premium currencies exist, the last one's quantity is shown.
				if (currencyList[i].Premium) {
					shardText.text = CostUtils.LargeValueFormat(currencyList[i].Quantity);
				}
			}
		}

		buyButton.onClick.AddListener(OnBuy);
		claimButton.onClick.AddListener(OnClaim);
		viewMoreButton.onClick.AddListener(ViewMoreRewards);

		BuildItemPreviewList();
	}

	/// <summary>
	/// Fills rows in this order: units, then non-premium currencies, then items. Unlike the bundle
	/// row, there is no loot-box or cache row.
	/// </summary>
	void BuildItemPreviewList() {

		int limit = 0;
		Reward reward = purchase.Reward;
		List<Currency> currencies = reward.GetCurrencies();
		List<Item> items = reward.GetItems();
		List<Unit> units = reward.GetUnits();

		// Counts currencies (premium included) and items, but not units. Example: 2 units, 3
		// currencies (1 premium) and 4 items give a total of 7. Two unit rows, two currency rows
		// and one item row reach 5, leaving 7-5=2, so the button reads "+ 2 More".
		int rewardTotal = currencies.Count + items.Count;

		for (int i = 0; i < units.Count; i++) {
			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			itemToAdd.GetComponent<ShopItemData>().SetUnit(units[i]);	
			limit++;
			if (ItemCounterCheck(rewardTotal, limit)) {
				return;
			}	
		}

		// currency to tokens, tickets, etc
		for (int i = 0; i < currencies.Count; i++) {
			// premium currencies (shards) not included
			if (currencies[i].Premium) {
				continue;
			}

			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			itemToAdd.GetComponent<ShopItemData>().SetCurrency(currencies[i]);
			limit++;
			if (ItemCounterCheck(rewardTotal, limit)) {
				return;
			}	
		}

		for (int i = 0; i < items.Count; i++) {
			GameObject itemToAdd = UnityUtils.Instantiate2D(itemRowComponent, listObject);
			itemToAdd.GetComponent<ShopItemData>().SetItem(items[i]);
			limit++;
			if (ItemCounterCheck(rewardTotal, limit)) {
				return;
			}	
		}
	}

	/// <summary>
	/// Returns true once the counter reaches 5, which stops the build. The view-more button appears
	/// only if the total minus the counter is positive.
	/// </summary>
	private bool ItemCounterCheck(int totalRewards, int counter) {
		// once we meet the row limit, we will be maxxed out and nothing else will be added to the preview
		if (counter >= 5) {
			int remainingRewards = totalRewards - counter;
			if (remainingRewards > 0) {
 				viewMoreButton.gameObject.SetActive(true);
 				viewMoreButtonLabel.text = string.Format(ShopPurchaseBundleComponent.premium_shop_more.GetScriptLanguageEntry(), remainingRewards);
 			}
			return true;
		}

		return false;
	}

	void ViewMoreRewards() {
		// Passes no sale plus the DLC state and id, where bundle rows pass their sale,
		// NotApplicable and -1.
		UIController.GetUIController().mainHudPanel.shopPanel.ViewMoreRewards(purchase, null, state, steamDLCid);
	}



	public override void OnBuy() {
      
        if (ActivityManager.HasActivity()) {
			ActivityManager.Back();
		}

        Application.OpenURL($"steam://store/{steamDLCid}");
	}

    [Translate("Error occured while claiming {0}. Please contact support.", false)]
    static readonly string failureDLCClaim = "failure_dlc_claim";

	public void OnClaim() {
	    var claimDlcTask = new SteamClaimDlcTask(steamDLCid);

		if (ActivityManager.HasActivity()) {
			// The current activity is closed before the claim runs, so the complete panel or error
			// box is shown after it.
			ActivityManager.Close(false);
		}

        if (claimDlcTask.Execute()) {
		    // show claim completed panel
            var purchasePanel = UIController.GetUIController().mainHudPanel.shopPurchaseCompletePanel;
            // false selects the "Claimed!" header in the complete panel.
            purchasePanel.Init(purchase, false);
            ActivityManager.Show(purchasePanel, PanelType.NORMAL, false);

			Player player = Player.GetCurrentPlayer();
			// Reward is granted on the client only after the claim task reports success.
			player.Controller.GrantReward(purchase.Reward, RewardSource.Purchase);

		} else {
			// claim failure
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), string.Format(LanguageContext.GetScriptLanguageEntry(failureDLCClaim), purchase.Name.GetServerLanguageEntry()));
		}
	}
}
