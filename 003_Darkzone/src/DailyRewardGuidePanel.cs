/*
 * Builds the daily-reward calendar and its large detail view. Init runs on every enable: it clears
 * the scroll view and creates one ScrollElementDailyReward per reward. Days before the player's
 * daily reward index are styled as reached, that index as current, and later days as locked.
 * Clicking an element, or the automatic selection of the current day during Init, goes to
 * OnRewardClicked, which fills the detail area and moves the highlight. For the current day, a
 * repeating RewardCountdown invoke rewrites the time label every second until another day is
 * chosen or the panel is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization.Translate;

public class DailyRewardGuidePanel : WindowPanel {
	public GameObject scrollView;
	public GameObject rewardPrefab;

	public Image		largeRewardIcon;
	public Text			largeDayLabel;
	public Text			largeTimeLabel;
	public Text			largeItemLabel;
	public Image		largeItemGlow;
	public Image		largeClaimedTick;
	/// <summary>
	/// Localization keys whose attribute carries the default text; the {0} placeholders are filled
	/// by string.Format after GetScriptLanguageEntry resolves the key.
	/// </summary>
	[Translate("Log in for another <b><color=#9AD5FE>{0}</color></b> days to unlock this reward!", false)] public static readonly string logInForText = "log_in_for";
	[Translate("Come back in\n<b><color=#9AD5FE><size=60>{0}</size></color></b>\nto unlock this reward", false)] public static readonly string comeBackInText = "comeback_in";
	[Translate("<size=55>\nCLAIMED</size>", false)] public static readonly string largeClaimedText = "large_claimed";
	[Translate("Day", false)] public static readonly string dayCapital = "day_capital";

	public GridLayoutGroup rewardsGrid;

	/// <summary>
	/// Glow tints for the large icon: blue for items and ordinary currency, purple when the reward
	/// is the premium currency.
	/// </summary>
	private Color itemGlow = new Color (77f/255f, 121f/255f, 179f/255f);
	private Color premiumGlow = new Color (149f/255f, 83f/255f, 1f);

	/// <summary>
	/// Id of the highlighted element; OnRewardClicked uses it to find and unhighlight the previous
	/// selection before storing the new id.
	/// </summary>
	private int currentlySelectedComponentID;

	public Material inactiveRewardMaterial;

	/// <summary>
	/// Sizes the grid once so that seven columns by four rows of square cells fit inside the grid's
	/// rect.
	/// </summary>
	private void Start () {
		Vector2 cellSize = CalculateCellSizes();
		rewardsGrid.cellSize = cellSize;
	}

	public void OnEnable () {
		Init();
	}

	/// <summary>
	/// Stops the RewardCountdown repeat so it no longer writes to the label while the panel is
	/// hidden.
	/// </summary>
	public void OnDisable() {
		CancelInvoke ();
	}

	protected void Init () {
		// Old elements are removed first so that enabling the panel again does not duplicate the
		// list.
		foreach (Transform child in scrollView.transform) {
			GameObject.Destroy(child.gameObject);
		}

		Player player = Player.GetCurrentPlayer();
		IList<Reward> rewards = player.GetDailyRewardList();
		int dailyRewardIndex = player.GetDailyRewardIndex();

		// Seeded with the current day so the first OnRewardClicked call below has a previous
		// selection to unhighlight.
		currentlySelectedComponentID = dailyRewardIndex;

		for (int i = 0; i < rewards.Count; i++) {
			GameObject rewardGameObject = UnityUtils.Instantiate2D(rewardPrefab, scrollView);
			// Each new element is moved to the front, so the element with id i ends at sibling
			// index childCount - i - 1; OnRewardClicked relies on this reversed order.
			rewardGameObject.transform.SetAsFirstSibling();
			Reward reward = rewards[i];
			ScrollElementDailyReward scrollElementDailyReward = rewardGameObject.GetComponent<ScrollElementDailyReward>();
			scrollElementDailyReward.id = i;
			scrollElementDailyReward.reward = reward;

			// Equality is caught first, so the second branch only covers days before the index,
			// which get the reached look; later days get the locked sprite plus the inactive
			// material on background and icon.
			if (dailyRewardIndex == i) {
				scrollElementDailyReward.SetCurrent();
				OnRewardClicked(scrollElementDailyReward);
			} else if (dailyRewardIndex >= i) {
				scrollElementDailyReward.SetActive();
			} else {
				scrollElementDailyReward.SetInactive();
				scrollElementDailyReward.background.material = inactiveRewardMaterial;
				scrollElementDailyReward.rewardSprite.material = inactiveRewardMaterial;
			}

			List<Currency> rewardCurrencies = reward.GetCurrencies ();

			if (rewardCurrencies != null && rewardCurrencies.Count > 0) {
				Sprite currencySprite = ResourceManager.GetCurrencySpriteResource (EnumUtils.GetCurrencySpriteName(rewardCurrencies[0].Subtype));
				if (currencySprite != null) {
					scrollElementDailyReward.rewardSprite.sprite = currencySprite;
				}
			}

			// Items are checked after currencies, so when a reward has both, the item sprite ends
			// up on the small element; only the first entry of each list is used.
			List<Item> rewardItems = reward.GetItems ();

			if (rewardItems != null && rewardItems.Count > 0) {
				Sprite rewardItemSprite = SpriteUtils.GetSprite (EnumUtils.GetItemTypeFromSubtype(rewardItems[0].Subtype));
				if (rewardItemSprite != null) {
					scrollElementDailyReward.rewardSprite.sprite = rewardItemSprite;
				}
			}

			Button button = scrollElementDailyReward.button;
			// The lambda captures this iteration's element, so each button reports its own day to
			// OnRewardClicked.
			button.onClick.AddListener (() => OnRewardClicked(scrollElementDailyReward));
		}
	}

	public void OnRewardClicked (ScrollElementDailyReward scrollElementDailyReward) {
		List<Currency> rewardCurrencies = scrollElementDailyReward.reward.GetCurrencies ();
		List<Item> rewardItems = scrollElementDailyReward.reward.GetItems ();

		bool isPremiumCurrency = false;

		// For the large icon, currency takes precedence over items; a reward with neither reuses
		// the small element's sprite. A premium currency also switches the glow colour below.
		if (rewardCurrencies != null && rewardCurrencies.Count > 0) {
			Currency rewardCurrency = rewardCurrencies [0];
			CurrencyType currencytype = EnumUtils.GetCurrencyType (rewardCurrency.Subtype);
			isPremiumCurrency = currencytype == Currency.PremiumCurrency;

			// Falls back to the normal currency sprite when the currency type has no large sprite
			// name.
			string largesprite = EnumUtils.GetCurrencyLargeSpriteName(currencytype);
			if (largesprite != null)
			{
				largeRewardIcon.sprite = ResourceManager.GetCurrencySpriteLargeResource(largesprite);
			}
			else
			{
				largeRewardIcon.sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(currencytype));
			}
		} else if (rewardItems != null && rewardItems.Count > 0) {
			Sprite rewardItemSprite = SpriteUtils.GetSprite (EnumUtils.GetItemTypeFromSubtype(rewardItems[0].Subtype));
			largeRewardIcon.sprite = rewardItemSprite;
		} else {
			largeRewardIcon.sprite = scrollElementDailyReward.rewardSprite.sprite;
		}

		// Ids are zero-based, so id 0 is labelled Day 1.
		largeDayLabel.text = LanguageContext.GetScriptLanguageEntry (dayCapital) + " " + (scrollElementDailyReward.id + 1);

		largeItemLabel.text = scrollElementDailyReward.reward.GetRewardString();

		int dailyRewardIndex = Player.GetCurrentPlayer().GetDailyRewardIndex();

		// Any running countdown is stopped first; only the current-day branch below restarts it.
		if (IsInvoking ("RewardCountdown")) {
			CancelInvoke ("RewardCountdown");
		}

		// A future day shows how many more logins it needs, e.g. index 2 and id 5 gives 3; a past
		// day shows the claimed text and tick.
		if (dailyRewardIndex < scrollElementDailyReward.id) {
			int logInFor = scrollElementDailyReward.id - dailyRewardIndex;// currentid - currently collected
			largeTimeLabel.text = string.Format (LanguageContext.GetScriptLanguageEntry (logInForText), logInFor);
			largeTimeLabel.alignment = TextAnchor.LowerRight;
			largeClaimedTick.gameObject.SetActive (false);
		}
		else if (dailyRewardIndex > scrollElementDailyReward.id) {
			largeTimeLabel.text = LanguageContext.GetScriptLanguageEntry (largeClaimedText);
			largeTimeLabel.alignment = TextAnchor.MiddleCenter;
			largeClaimedTick.gameObject.SetActive (true);
		} else {
			// For the current day, the countdown starts at once with zero delay and then repeats
			// every second, writing the time label itself.
			if (!IsInvoking ("RewardCountdown")) {
				InvokeRepeating ("RewardCountdown", 0f, 1f);
			}
			largeTimeLabel.alignment = TextAnchor.LowerRight;
			largeClaimedTick.gameObject.SetActive (false);
		}

		if (isPremiumCurrency) {
			largeItemGlow.color = premiumGlow;
		} else {
			largeItemGlow.color = itemGlow;
		}

		// Unhighlights the previous selection by turning its id into a sibling index through the
		// reversed child order, e.g. with 28 children id 0 is child 27.
		scrollView.transform.GetChild(scrollView.transform.childCount - currentlySelectedComponentID - 1).gameObject.GetComponent<ScrollElementDailyReward>().UnsetSelected();
		scrollElementDailyReward.SetSelected();
		currentlySelectedComponentID = scrollElementDailyReward.id;
	}

	private void RewardCountdown()
	{
		Player player = Player.GetCurrentPlayer();

		// Seconds until the next reward, formatted from the TimeSpan's Hours, Minutes and Seconds
		// components, e.g. 3725 becomes 01:02:05.
		long nextDailyRewardDelta = player.GetNextDailyRewardTime();
		TimeSpan t = TimeSpan.FromSeconds( nextDailyRewardDelta );

		string time = string.Format("{0:D2}:{1:D2}:{2:D2}",	t.Hours, t.Minutes, t.Seconds); 
		largeTimeLabel.text = string.Format (LanguageContext.GetScriptLanguageEntry (comeBackInText), time);
	}
		
	private Vector2 CalculateCellSizes () {
		int numberInRow = 7;
		int numberInColumn = 4;

		float width = rewardsGrid.gameObject.GetComponent<RectTransform>().rect.width;
		float height = rewardsGrid.gameObject.GetComponent<RectTransform>().rect.height;

		// Adding one spacing before dividing and removing it after gives (size - (n-1)*spacing)/n,
		// leaving room for n-1 gaps. Example: width 690, spacing 10, seven columns: 700/7 - 10 =
		// 90; height 430, four rows: 440/4 - 10 = 100.
		width += rewardsGrid.spacing.x;
		height += rewardsGrid.spacing.y;

		float cellWidth = width / numberInRow;
		float cellHeight = height / numberInColumn;

		cellWidth -= rewardsGrid.spacing.x;
		cellHeight -= rewardsGrid.spacing.y;

		// The smaller side is used for both, so cells stay square and fit in both directions; the
		// example above returns 90 by 90.
		if (cellWidth < cellHeight) {
			return new Vector2(cellWidth, cellWidth);
		}

		return new Vector2(cellHeight, cellHeight);
	}

	public void OnCloseButton () {
		ActivityManager.Close (true);
	}

	public override bool BlockInput()
	{
		return true;
	}

	public override bool DarkBlur()
	{
		return true;
	}
}
