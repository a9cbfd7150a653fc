/*
 * Builds the march notification shown when one of the player's marches returns. GetTitle picks the
 * title from the intent, and the shared header is set with coordinates reversed. Hero and unit
 * rows are added and totalled, then the returned currencies are listed as rewards with their
 * counts. For a gather march carrying currencies, the intent icon is replaced by the first
 * currency's sprite. The panel is then asked to start collapsed.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that a march has returned
/// </summary>
public class ReturnMarchNotificationComponent : MarchNotificationComponent<MarchNotification>
{
	/// <summary>
	/// Title keys chosen by GetTitle: the default, gather and scout cases.
	/// </summary>
	[Translate("Deployment Returned")]
	public const string defautTitleTag = "notification_march_return_deployment_returned";
	[Translate("Gather Complete")]
	public const string gatherCompleteTag = "notification_march_return_gather_complete";
	[Translate("Scout Returned")]
	public const string scoutReturnedTag = "notification_march_return_scout_returned";

	/// <summary>
	/// Create notification UI from component and given data
	/// </summary>
	public override GameObject GetNotificationUI(MarchNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
		GameObject notificationUI = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationUI.GetComponent<ComponentPanelMarchNotification>();

		// Set title based on intent
		string title = GetTitle(notificationData);
		SetMarchNotificationData(notificationData, marchNotification, title, notificationData.intent, true);

		// Set units
		long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		// The units header shows the hero count plus the summed unit quantities, wrapped in
		// highlight color tags.
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + TextUtils.AddColorTags(" <b>(" + TextUtils.DisplayShortenedValue(total) + ")</b>", TextUtils.highlightedHex);
		marchNotification.marchUnitsSection.SetActive(total > 0);

		// Set rewards
		int rewardsSize = AddCurrencyRewardList(marchNotification, notificationData.currencies, 1);
		// The count in the rewards header is the number of currency rows, e.g. wood 500 and stone
		// 200 give "(2)".
		marchNotification.marchRewardsHeader.text = LanguageContext.GetScriptLanguageEntry(rewardsListTitle) + TextUtils.AddColorTags(" <b>(" + rewardsSize + ")</b>", TextUtils.highlightedHex);
		// With null or empty currencies AddCurrencyRewardList returns 0 and the rewards section is
		// hidden.
		marchNotification.marchRewardsSection.SetActive(rewardsSize > 0);

		// Hack on icon if a gather intent, to use resource icon
		if (notificationData.currencies != null && notificationData.currencies.Count > 0 &&
			notificationData.intent == MarchIntent.Gather)
		{
			// Only the first currency decides the icon, even when several resource types were
			// gathered.
			Currency currency = notificationData.currencies[0];
			string spriteName = EnumUtils.GetCurrencySpriteName(currency.Subtype);
			Sprite resourceSprite = ResourceManager.GetCurrencySpriteResource(spriteName);
			// This runs after SetMarchNotificationData, so it replaces the intent icon set there.
			marchNotification.SetIntentIcon(resourceSprite);
		}

		marchNotification.SetExpanded(false);
		return notificationUI;
	}

	/// <summary>
	/// Maps Gather and AttackScout to their own titles; every other intent, including unexpected
	/// ones, gets the default returned title.
	/// </summary>
	private string GetTitle(MarchNotification notificationData)
	{
		switch(notificationData.intent)
        {
			case MarchIntent.Gather:
				return LanguageContext.GetScriptLanguageEntry(gatherCompleteTag);
			case MarchIntent.AttackScout:
				return LanguageContext.GetScriptLanguageEntry(scoutReturnedTag);
			default:
				return LanguageContext.GetScriptLanguageEntry(defautTitleTag);
        }
	}
}
