using System;
using System.Collections.Generic;
using MeltaTro.Data;
using MeltaTro.Localization;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base notification component used for generating UI for march notifications
/// </summary>
public class MarchNotificationComponent<T> : NotificationComponent<T> where T : MarchNotification
{
	[Translate("Hero")]
	public const string heroTitle = "hero_title";
	[Translate("Units:")]
	public const string unitsListTitle = "notification_march_units";
	[Translate("Rewards:")]
	public const string rewardsListTitle = "notification_march_rewards";

	/// <summary>
	/// Set icon for given march based on intent.
	/// </summary>
	public void SetMarchIntentIcon(T notificationData, ComponentPanelMarchNotification marchNotification, MarchIntent intent)
	{
		MarchResources marchResources = ResourceManager.GetMarchResources();

		// Update image
		Sprite icon = marchResources.GetIconForMarch(intent, notificationData.locationSubtype);
		marchNotification.icon.sprite = icon;
		marchNotification.intentText.text = MarchResources.GetOperationText(intent);

		// Special case for rally because of image proportions
		if (intent == MarchIntent.Rally || intent == MarchIntent.JoinRally)
		{
			RectTransform rectTransform = marchNotification.icon.gameObject.GetComponent<RectTransform>();
			rectTransform.localPosition = new Vector3(46.5f, -47.6f, 0);
			rectTransform.anchoredPosition = new Vector2(-3.5f, -2.6f);
		}
	}

	/// <summary>
	/// Display the items in the reward data as a list of reward entries.
	/// </summary>
	public int AddRandomRewardIcons(ComponentPanelMarchNotification marchNotification, string randomRewardSubtype, long quantity)
	{
		int total = 0;
		// The reward is built from a subtype, and every item and currency amount is multiplied by
		// the given quantity. Example: 3 packets of an item worth 50 come to 150.
		RandomReward rewardPacket = RandomReward.Create(randomRewardSubtype);
		if (rewardPacket == null)
			return total;
		Reward rewardData = rewardPacket.Reward;
		List<Item> items = rewardData.GetItems();
		for (int i = 0; i < items.Count; i++)
		{
			Item item = items[i];

			// Create text and show icons for items
			GameObject rewardObject = UnityUtils.Instantiate2D(marchNotification.rewardPrefab, marchNotification.marchRewardsContainer.gameObject);
			RewardItemPanel rewardItem = rewardObject.GetComponent<RewardItemPanel>();
			rewardItem.rewardText.text = TextUtils.DisplayShortenedValue(quantity * item.Quantity);
			rewardItem.SetGameData(item);
			Sprite sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
			// This first lookup is overwritten on the next line. Only the reward icon's fitter is
			// used.
			AspectRatioFitter fitter = marchNotification.icon.GetComponent<AspectRatioFitter>();
			fitter = rewardItem.rewardIcon.GetComponent<AspectRatioFitter>();
			// The aspect ratio is taken from the sprite bounds, so the icon keeps the art's
			// proportions whatever its size.
			fitter.aspectRatio = sprite.bounds.size.x / sprite.bounds.size.y;
			rewardItem.rewardIcon.sprite = sprite;
			rewardItem.rewardIcon.transform.localScale /= IconScale;
			// The count is entries, not summed amounts: one per item plus one per currency.
			total++;
		}

		// Display details on currency items
		List<Currency> currencies = rewardData.GetCurrencies();
		total += AddCurrencyRewardList(marchNotification, currencies, quantity);

		return total;
	}

	/// <summary>
	/// Display the items in the reward data as a list of reward entries.
	/// </summary>
	public int AddCurrencyRewardList(ComponentPanelMarchNotification marchNotification, List<Currency> currencyList, long quantity)
	{
		// A null list adds nothing and returns 0, so callers can pass notification data without
		// checking it first.
		if (currencyList == null)
			return 0;

		int total = 0;
		for (int i = 0; i < currencyList.Count; i++)
		{
			Currency currency = currencyList[i];

			// Create text and show icons for items
			GameObject rewardObject = UnityUtils.Instantiate2D(marchNotification.rewardCurrencyPrefab, marchNotification.marchRewardsContainer.gameObject);
			RewardItemPanel rewardItem = rewardObject.GetComponent<RewardItemPanel>();
			rewardItem.rewardText.text = TextUtils.DisplayShortenedValue(quantity * currency.Quantity);
			string spriteName = EnumUtils.GetCurrencySpriteName(currency.Subtype);
			Sprite currencySprite = ResourceManager.GetCurrencySpriteResource(spriteName);
			rewardItem.rewardIcon.sprite = currencySprite;
			total++;
		}

		return total;
	}

	/// <summary>
	/// Display the list of units being sent along given quantity.
	/// </summary>
	public long AddUnitList(ComponentPanelMarchNotification marchNotification, List<Unit> unitList)
	{
		long total = 0;
		// The return value sums unit quantities as long. unitList must not be null, because it is
		// not checked.
		for (int i = 0; i < unitList.Count; i++)
		{
			Unit unit = unitList[i];

			GameObject unitRow = UnityUtils.Instantiate2D(marchNotification.rewardPrefab, marchNotification.marchUnitsContainer.gameObject);
			RewardItemPanel unitItem = unitRow.GetComponent<RewardItemPanel>();
			unitItem.rewardText.text = TextUtils.DisplayShortenedValue(unit.Quantity);
			string spriteName = EnumUtils.GetTroopSpriteName(unit.Subtype);
			Sprite unitSprite = ResourceManager.GetTroopSpriteResource(spriteName);
			AspectRatioFitter fitter = marchNotification.icon.GetComponent<AspectRatioFitter>();
			fitter = unitItem.rewardIcon.GetComponent<AspectRatioFitter>();
			// The aspect ratio comes from the sprite bounds.
			fitter.aspectRatio = unitSprite.bounds.size.x / unitSprite.bounds.size.y;
			unitItem.rewardIcon.sprite = unitSprite;
			total += unit.Quantity;
		}
		return total;
	}

	/// <summary>
	/// Display the hero being sent along with the march.
	/// </summary>
	public int AddHero(ComponentPanelMarchNotification marchNotification, MarchHero marchHero)
	{
		int total = 0;
		// A null hero creates no row and adds 0, so heroless marches show only units.
		if (marchHero != null)
		{
			// Create hero row
			GameObject unitRow = UnityUtils.Instantiate2D(marchNotification.rewardPrefab, marchNotification.marchUnitsContainer.gameObject);
			RewardItemPanel rewardItem = unitRow.GetComponent<RewardItemPanel>();
			rewardItem.rewardText.text = LanguageContext.GetScriptLanguageEntry(heroTitle);
			// The stored icon number is cast directly to HeroAvatarType to find the thumbnail.
			string spriteName = EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)marchHero.icon);
			Sprite unitSprite = ResourceManager.GetHeroThumbnailSpriteResource(spriteName);
			AspectRatioFitter fitter = marchNotification.icon.GetComponent<AspectRatioFitter>();
			fitter = rewardItem.rewardIcon.GetComponent<AspectRatioFitter>();
			fitter.aspectRatio = unitSprite.bounds.size.x / unitSprite.bounds.size.y;
			rewardItem.rewardIcon.sprite = unitSprite;
			rewardItem.rewardIcon.transform.localScale /= IconScale;
			total++;
		}
		return total;
	}

	/// <summary>
	/// Set basic data on a given march notification from game data
	/// reverseCoords indicates whether to set the notification data as the attack was perceived by the player receiving the notification
	/// or attack was requested and sent by the player receiving the notification, i.e. (destination -> start vs start -> destination)
	/// </summary>
	public void SetMarchNotificationData(T notificationData, ComponentPanelMarchNotification marchNotification, string title, MarchIntent intent, bool reverseCoords = false)
	{
		// Set default text
		marchNotification.title.text = title;
		// The localized "time_ago" template expects the elapsed-time text at {0}.
		marchNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));
		marchNotification.intentText.text = MarchResources.GetOperationText(intent);

		// Bold elements if message has not been viewed
		if (!notificationData.notification.Read)
		{
			marchNotification.title.fontStyle = FontStyle.Bold;
			marchNotification.intentText.fontStyle = FontStyle.Bold;
			marchNotification.startCoords.fontStyle = FontStyle.Bold;
			marchNotification.targetCoords.fontStyle = FontStyle.Bold;
			marchNotification.marchUnitsHeader.fontStyle = FontStyle.Bold;
			marchNotification.marchRewardsHeader.fontStyle = FontStyle.Bold;
			marchNotification.timeLabel.fontStyle = FontStyle.Bold;
			marchNotification.timeLabel.color = TextUtils.highlightedColor;
			marchNotification.newIndicator.gameObject.SetActive(true);
		}

		// Set coordinate text
		if (!reverseCoords)
		{
			// Start coordinates go to the start label, as seen by the player who sent the march.
			marchNotification.startCoords.text = "(" + notificationData.startX + ", " + notificationData.startY + ")";
			marchNotification.targetCoords.text = "(" + notificationData.destinationX + ", " + notificationData.destinationY + ")";
		}
		else  // display as opposite order, used for when receiving attacks
		{
			// The start and destination are swapped.
			marchNotification.targetCoords.text = "(" + notificationData.startX + ", " + notificationData.startY + ")";
			marchNotification.startCoords.text = "(" + notificationData.destinationX + ", " + notificationData.destinationY + ")";
		}

		// Set intent specific data
		SetMarchIntentIcon(notificationData, marchNotification, intent);
	}

	/// <summary>
	/// This returns true only when the player's alliance tag equals the given tag. It returns false
	/// with no alliance, a null tag, or a different tag, including when the given tag is null.
	/// </summary>
	protected static bool IsAllyMarch(string allianceTag)
	{
		Player player = Player.GetCurrentPlayer();
		if (player.NetworkAlliance == null)
			return false;

		if (player.NetworkAlliance.Tag != null && player.NetworkAlliance.Tag.Equals(allianceTag))
		{
			return true;
		}
		return false;
	}
}
