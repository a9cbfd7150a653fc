/*
 * Builds the card for a secure deployment that is returning. It uses the shared march prefab with
 * a fixed title and an additional info line naming the silo at the march destination, worded for
 * victory or defeat. The hero and units are listed with their total. The rewards section is hidden
 * and the card is collapsed.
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
using MeltaTro.Scene;

public class InteractSecureMarchNotificationComponent : MarchNotificationComponent<InteractSecureMarchNotification>
{
        [Translate("Secure Deployment Returning")]
        public new const string titleTag = "notification_march_interact_secure_title";

        [Translate("Your alliance now controls: {0}")]
        public const string victoryInfo = "notification_march_interact_secure_victory_info";

        [Translate("Troops returning from: {0}")]
        public const string defeatInfo = "notification_march_interact_secure_defeat_info";

        /// <summary>
        /// Get the notification object from a data object.
        /// </summary>
	  public override GameObject GetNotificationUI(InteractSecureMarchNotification notificationData, Transform transform)
    {
        // Instantiate the notification
        GameObject notification = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
        ComponentPanelMarchNotification cpmn = notification.GetComponent<ComponentPanelMarchNotification>();
        
        string titleText = titleTag.GetScriptLanguageEntry();
        SetMarchNotificationData(notificationData, cpmn, titleText, notificationData.intent);
        // The victory or defeat entry is looked up directly through LanguageContext and tested for
        // null, not fetched through the GetScriptLanguageEntry extension.
        string additionalInfo = LanguageContext.GetScriptLanguageEntry(notificationData.victory ? victoryInfo : defeatInfo);
        // With no entry found, the raw key itself is shown unformatted. Otherwise {0} is filled
        // with the description of the silo type found at the destination coordinates.
        if (additionalInfo == null)
        {
            additionalInfo = notificationData.victory ? victoryInfo: defeatInfo;
        }
        else
        {
            SiloType type = MeltaTro.Scene.GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(notificationData.destinationX, notificationData.destinationY);
            string siloLocation = MeltaTro.Scene.GameScene.GetSiloDescription(type);
            additionalInfo = string.Format(additionalInfo, siloLocation);
        }

        cpmn.SetAdditionalInfo(additionalInfo);
        
        long sendLabel = 0;
        sendLabel += AddHero(cpmn, notificationData.hero);
        sendLabel += AddUnitList(cpmn, notificationData.units);

        cpmn.marchUnitsHeader.text = unitsListTitle.GetScriptLanguageEntry() + " " + "<color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(sendLabel) + ")</b></color>";
        cpmn.marchUnitsSection.SetActive(sendLabel > 0);

	      // Empty Rewards
        cpmn.marchRewardsSection.SetActive(false);
        // Unlike the join rally and transfer cards, this card is also collapsed.
        cpmn.SetExpanded(false);

		return notification;
	}
}
