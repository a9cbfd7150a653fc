/*
 * Builds the card for a transfer march. It uses the shared march prefab with a title naming the
 * destination structure, or a plain title when there is none. The hero and units are listed with
 * their total in the units header. The rewards section is always hidden.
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

public class InteractTransferMarchNotificationComponent : MarchNotificationComponent<InteractTransferMarchNotification>
{
        [Translate("Units Transferred to {0}")]
        public new const string title = "notification_interact_transfer_march_title";

        [Translate("Units Transferred")]
        public const string titleNoLocation = "notification_interact_transfer_march_no_location_title";
        /// <summary>
        /// Get the notification object from a data object.
        /// </summary>
        public override GameObject GetNotificationUI(InteractTransferMarchNotification notificationData, Transform transform)
	{
		// Instantiate the notification
		GameObject notification = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification cpmn = notification.GetComponent<ComponentPanelMarchNotification>();

        string titleText = string.Empty;
        // A null structureType selects the title without a location. Otherwise the value is cast
        // to StructureType, mapped to its subtype, and that subtype mold's name fills {0}.
        if(notificationData.structureType == null)
            titleText = titleNoLocation.GetScriptLanguageEntry();
        else
            titleText = string.Format(title.GetScriptLanguageEntry(), MeltaTro.Localization.LanguageContextHelper.GetStructureNameFromMold(EnumUtils.GetStructureSubtype((StructureType)notificationData.structureType)));

        SetMarchNotificationData(notificationData, cpmn, titleText, notificationData.intent);

        long sendLabel = 0;
        sendLabel += AddHero(cpmn, notificationData.hero);
        sendLabel += AddUnitList(cpmn, notificationData.units);

        cpmn.marchUnitsHeader.text = unitsListTitle.GetScriptLanguageEntry() + " " + "<color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(sendLabel) + ")</b></color>";
        cpmn.marchUnitsSection.SetActive(sendLabel > 0);

	      // Empty Rewards
        cpmn.marchRewardsSection.SetActive(false);

		return notification;
	}
}
