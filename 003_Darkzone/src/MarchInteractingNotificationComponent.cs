/*
 * Builds the march notification shown when a friendly march starts interacting with its
 * destination. The march intent picks the title: gather, contest or secure. Secure also looks up
 * the silo at the destination coordinates and shows its description as extra info. Any other
 * intent only logs an error and skips the shared header setup. The hero and unit rows, their
 * summed count, the hidden rewards section and the collapsed state are then applied in every case.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notification component for alert to player that friendly march has arrived in some way
/// </summary>
public class MarchInteractingNotificationComponent : MarchNotificationComponent<MarchInteractingNotification>
{
	/// <summary>
	/// Title keys for the three intents this component handles; none of them takes format
	/// arguments.
	/// </summary>
	[Translate("Contest Commenced")]
	public const string contestTitle = "notification_march_interact_contest_commenced";
    [Translate("Gather Commenced")]
	public const string gatheringTitle = "notification_march_interact_gathering_commenced";
	[Translate("Secure Commenced")]
    public const string securingTitle = "notification_march_interact_secure_commenced";

    /// <summary>
    /// Create notification UI from component and given data
    /// </summary>
    public override GameObject GetNotificationUI(MarchInteractingNotification notificationData, Transform transform)
	{
		var mainHudPanel = UIController.GetUIController().mainHudPanel;
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = notificationObject.GetComponent<ComponentPanelMarchNotification>();

		// All three handled intents pass reverseCoords false, so coordinates read start to
		// destination as sent.
		if (notificationData.intent == MarchIntent.Gather)
		{
			SetMarchNotificationData(notificationData, marchNotification, LanguageContext.GetScriptLanguageEntry(gatheringTitle), notificationData.intent, false);
		}
		else if (notificationData.intent == MarchIntent.Contest)
		{
			SetMarchNotificationData(notificationData, marchNotification, LanguageContext.GetScriptLanguageEntry(contestTitle), notificationData.intent, false);
		}
        else if (notificationData.intent == MarchIntent.Secure)
        {
            SetMarchNotificationData(notificationData, marchNotification, LanguageContext.GetScriptLanguageEntry(securingTitle), notificationData.intent, false);

            // Find the silo type associated with this securing operation
            SiloType siloType = GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(notificationData.destinationX, notificationData.destinationY);
            // The silo type is resolved from the march's destination coordinates, then turned into
            // display text by GameScene.
            string siloText = GameScene.GetSiloDescription(siloType);
            string siloInfo = LanguageContext.GetScriptLanguageEntry("securing_param_text");

            // "securing_param_text" is expected to hold one {0} placeholder, which receives the
            // silo description.
            marchNotification.SetAdditionalInfo(string.Format(siloInfo, siloText));
        }
		else
		{
			// For an unhandled intent SetMarchNotificationData is not called, so the title, time,
			// coordinates and intent icon keep whatever the prefab holds, while the unit rows
			// below are still built.
			LogUtils.LogError("Interacting notification for unknown intent: " + notificationData.intent);
		}

		// Hero counts as 1 and each unit adds its quantity, e.g. a hero and 30 units shows 31 in
		// the header.
		long total = AddHero(marchNotification, notificationData.hero);
		total += AddUnitList(marchNotification, notificationData.units);
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(total) + ")</b></color>";
		// The units section is visible only when the total is above zero.
		marchNotification.marchUnitsSection.SetActive(total > 0);
		marchNotification.marchRewardsSection.SetActive(false);

		// The notification is requested in its collapsed state through SetExpanded(false).
		marchNotification.SetExpanded(false);

		return notificationObject;
	}
}
