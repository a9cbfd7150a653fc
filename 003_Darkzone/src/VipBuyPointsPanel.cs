/*
 * Shows the player's VIP rank, active state, points and progress toward the next level, above a
 * scrolling list of shop items from the VIP points category. Init refreshes the info block, then
 * builds the item rows on first use or asks the existing rows to update their state. Using an item
 * from a row refreshes the info block again. Back and close listeners are added on enable and
 * removed on disable, so each enabled period has exactly one pair of them.
 */
using BelsaNex.ClientUnity.Activity;
using System.Collections.Generic;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

public class VipBuyPointsPanel : WindowPanel {

	/// <summary>
	/// Prefab cloned under ScrollView for each VIP points shop item; it must carry a
	/// ScrollElementShopExpanded component.
	/// </summary>
	public GameObject panelPrefab;
	public Transform ScrollView;
    public Button backButton;
    public Button closeButton;
	public Text vipRank;
    public Image vipRankGlow;
	public Text vipActiveLabel;
	public Text vipPoints;
	public Slider pointsProgressBar;
	public Text nextLevelPoints;

	List<ScrollElementShopExpanded> shopItems;

    public void OnEnable() {
        backButton.onClick.AddListener(OnBackButton);
        closeButton.onClick.AddListener(OnCloseButton);
    }

	public void OnDisable() {
        backButton.onClick.RemoveListener(OnBackButton);
        closeButton.onClick.RemoveListener(OnCloseButton);
    }

    public void OnBackButton() {
        ActivityManager.Back();
    }

    public void OnCloseButton() {
        ActivityManager.Close(true);
    }

	public void Init() {
		UpdateInfoPanel();
		PopulateItemsPanel();
	}

	/// <summary>
	/// Reads the current player directly, so there must be a current player when this runs.
	/// </summary>
	private void UpdateInfoPanel() {

		Player player = Player.GetCurrentPlayer();

		//player info
		vipRank.text = player.GetDisplayVipLevel().ToString();

        Color yellow = new Color(1f, 0.9686f, 0.8275f);
        // An active VIP rank is drawn in a pale yellow, an inactive one in white.
        vipRank.color = player.IsVipActive() ? yellow : Color.white;

		vipRankGlow.gameObject.SetActive(player.IsVipActive());
        
        vipActiveLabel.color = player.IsVipActive() ? TextUtils.orangeColor : TextUtils.inactiveColor;
		vipActiveLabel.text = player.IsVipActive() ? LanguageContext.GetScriptLanguageEntry("vip_vip_active") : LanguageContext.GetScriptLanguageEntry("vip_vip_expired");

		vipPoints.text = CostUtils.LargeValueFormat(player.VipPoints);

        //progress

        if (!player.IsAtMaxVipLevel()) {
            // Progress divides GetCurrentVipPoints by the gap between the next level's and the
            // current level's requirements. For example, requirements of 1000 and 3000 with 500
            // current points give 500 / 2000 = 0.25, and 1500 is shown as still needed.
            VipLevel levelData = player.GetCurrentDisplayVipLevel();
            long levelPoints = levelData.PointsRequired; //points to get to last level

            long playerAccumulatedPoints = player.GetCurrentVipPoints();
            long nextLevelPointsToGo = player.GetVipLevelAt(player.GetDisplayVipLevel() + 1).PointsRequired; //points for next level total
            long pointsRequiredToNextLevel = nextLevelPointsToGo - levelPoints; // points to required to get to the level the player is currently

            // The float cast keeps the fraction instead of integer division, and the slider clamps
            // the value to its own range.
            float progress = (float)playerAccumulatedPoints / pointsRequiredToNextLevel;
            pointsProgressBar.value = progress;

            nextLevelPoints.text = CostUtils.LargeValueFormat(pointsRequiredToNextLevel - playerAccumulatedPoints);
        }
        else {
            // At the maximum level the bar is full and no further points are shown as needed.
            pointsProgressBar.value = 1;
            nextLevelPoints.text = 0.ToString();
        }
	}

	/// <summary>
	/// A null shopItems means the rows were never built. Later Init calls only refresh the existing
	/// rows, so shop items added afterward do not appear.
	/// </summary>
	private void PopulateItemsPanel() {
		if (shopItems == null)
			InitList();
		else
			UpdateList();
	}

	private void UpdateList() {
		for (int i = 0; i < shopItems.Count; i++) {
			ScrollElementShopExpanded buyButton = shopItems[i];
			buyButton.UpdateState();
		}
	}

	/// <summary>
	/// Instantiates one row per VIP points item and hooks each row's use button to refresh the info
	/// block.
	/// </summary>
	private void InitList() {
		shopItems = new List<ScrollElementShopExpanded>();

		MeltaTro.Data.Shop shop = GameManager.Instance.InstanceManager.Shop;

		List<Item> items = shop.GetItems(ShopCategoryType.VipPoints);
		for (int i = 0; i < items.Count; i++) {
			Item item = items[i];

			GameObject newObject = UnityUtils.InstantiateFromPrefab(panelPrefab, ScrollView);
			ScrollElementShopExpanded buyButton = newObject.GetComponent<ScrollElementShopExpanded>();
			buyButton.Init(item);

			buyButton.useButton.onClick.AddListener(() => { OnUseButton(); });
			shopItems.Add(buyButton);
		}
	}

	private void OnUseButton() {
		UpdateInfoPanel();
	}

	public override bool BlockInput() {
		return true;
	}

	/// <summary>
	/// Names the premium currency HUD panel as the main HUD object that overlaps this window.
	/// </summary>
	public override GameObject[] GetMainHudBGOverlapObjects() {
		MainHUDPanel hud = UIController.GetUIController().mainHudPanel;
		return new GameObject[] { hud.premiumCurrencyHUDPanel.gameObject };
	}
}
