/*
 * Builds the card for a deployment that has joined a rally. It uses the shared march prefab with a
 * title naming the target's owner, tinted in the friendly color. The hero and units are listed
 * with their total in the units header. The rewards section is always hidden, since this card has
 * nothing to list there.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using Facebook.MiniJSON;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.UI;
using MeltaTro.Utils;
using UnityEngine;

public class InteractJoinRallyNotificationComponent : MarchNotificationComponent<InteractJoinRallyNotification>
{
        [Translate("Rally Deployment Arrived At {0}", false)]
        public new const string title = "notification_join_rally_arrived_deployment_title";
        /// <summary>
        /// Get the notification object from a data object.
        /// </summary>
	public override GameObject GetNotificationUI(InteractJoinRallyNotification notificationData, Transform transform)
	{
		// Instantiate the notification
		GameObject notification = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification cpmn = notification.GetComponent<ComponentPanelMarchNotification>();

    // SafeFormat fills the title entry's {0} placeholder with targetOwnerName.
    string titleText = StringUtils.SafeFormat(title.GetScriptLanguageEntry(), notificationData.targetOwnerName);
    SetMarchNotificationData(notificationData, cpmn, titleText, notificationData.intent);

    // The color is set after SetMarchNotificationData, so that call cannot replace it.
    cpmn.title.color = TextUtils.friendlyColor;

        long sendLabel = 0;
        sendLabel += AddHero(cpmn, notificationData.hero);
        sendLabel += AddUnitList(cpmn, notificationData.units);

        // The count is wrapped with AddColorTags using highlightedHex instead of an inline color
        // tag. Zero units hides the section.
        cpmn.marchUnitsHeader.text = unitsListTitle.GetScriptLanguageEntry() + TextUtils.AddColorTags(" <b>(" + TextUtils.DisplayShortenedValue(sendLabel) + ")</b>", TextUtils.highlightedHex);
        cpmn.marchUnitsSection.SetActive(sendLabel > 0);

	      // Empty Rewards
        cpmn.marchRewardsSection.SetActive(false);

		return notification;
	}
}
