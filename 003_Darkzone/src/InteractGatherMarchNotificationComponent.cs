/*
 * Builds the card shown when a gather march returns. It instantiates the shared march notification
 * prefab under the given parent and fills the common header through SetMarchNotificationData. It
 * then lists the hero and units, and adds reward icons for the random reward subtype and the hero
 * reward subtype. The units section and the rewards section are each shown only when their count
 * is above zero, and the card is collapsed when neither reward subtype is set.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class InteractGatherMarchNotificationComponent : MarchNotificationComponent<InteractGatherMarchNotification>
{
        [Translate("Gather Returning")]
        public new const string title = "notification_march_interact_gather_returning";
        /// <summary>
        /// Get the notification object from a data object.
        /// </summary>
	public override GameObject GetNotificationUI(InteractGatherMarchNotification notificationData, Transform transform)
	{
            // Instantiate the notification
            GameObject notification = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
            ComponentPanelMarchNotification cpmn = notification.GetComponent<ComponentPanelMarchNotification>();
            SetMarchNotificationData(notificationData, cpmn, title.GetScriptLanguageEntry(), notificationData.intent);

            // sendLabel adds up the values returned by AddHero and AddUnitList. The total is shown
            // shortened in the units header, and a total of zero hides the units section.
            long sendLabel = 0;
            sendLabel += AddHero(cpmn, notificationData.hero);
            sendLabel += AddUnitList(cpmn, notificationData.units);

            cpmn.marchUnitsHeader.text = unitsListTitle.GetScriptLanguageEntry() + " " + "<color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(sendLabel) + ")</b></color>";
            cpmn.marchUnitsSection.SetActive(sendLabel > 0);

            int rewardIcons = 0;
            // With neither reward subtype set, the card is collapsed and rewardIcons stays 0, so
            // the rewards section set below is hidden as well.
            if (notificationData.randomRewardSubtype == null && notificationData.heroRewardSubtype == null)
            {
                cpmn.SetExpanded(false);
            }
            else
            {
                if (notificationData.randomRewardSubtype != null)
                    rewardIcons = AddRandomRewardIcons(cpmn, notificationData.randomRewardSubtype, notificationData.randomRewardQuantity);
                // The first call assigns and the second adds. With both subtypes set, the header
                // shows the sum of the two icon counts.
                if (notificationData.heroRewardSubtype != null)
                    rewardIcons += AddRandomRewardIcons(cpmn, notificationData.heroRewardSubtype, notificationData.heroRewardQuantity);
            }
            
            cpmn.marchRewardsHeader.text = rewardsListTitle.GetScriptLanguageEntry() + " " + "<color=#9AD5FE><b>(" + rewardIcons + ")</b></color>";
            cpmn.marchRewardsSection.SetActive(rewardIcons > 0);

            return notification;
		}
	}
