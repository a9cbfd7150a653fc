/*
 * Builds the scouting report card from the scouting prefab. It shows the march's start and
 * destination, then picks one message in this order: a city, a location, a tile held by another
 * alliance, or otherwise the empty tile text. SetBasicButtonNotificationData sets the title,
 * message, scout intent thumbnail and View Report label. The button is wired to OnButtonPress,
 * which initialises the scout report panel with the same notification and shows it.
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

public class InteractScoutMarchNotificationComponent : MarchNotificationComponent<InteractScoutMarchNotification>
{
        [Translate("Scout Report")]
        public new const string title = "notification_interact_scout_march_title";
        [Translate("You scouted {0}'s {1}!")]
        public const string cityInfo = "notification_interact_scout_march_city_info";
        [Translate("You scouted a {0}!")]
        public const string locationInfo = "notification_interact_scout_march_location_info";
        [Translate("You scouted an empty tile!")]
        public const string emptyTileInfo = "notification_interact_scout_march_empty_tile";
        [Translate("You scouted an enemy Alliance's tile!")]
        public const string enemyAllianceTileInfo = "notification_interact_scout_march_enemy_tile";

        [Translate("Scout Research Level:")]
        public const string researchLevelText = "notification_interact_scout_march_research_level";

        [Translate("View Report")]
        public new const string buttonText = "notification_interact_scout_march_button_text";
        /// <summary>
        /// Get the notification object from a data object.
        /// </summary>
        public override GameObject GetNotificationUI(InteractScoutMarchNotification notificationData, Transform transform)
        {
            InteractScoutMarchNotification scout = notificationData;

            // Instantiate the notification
            GameObject notification = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.scoutingNotificationPrefab, transform);
            ComponentPanelScoutingNotification cpbsr = notification.GetComponent<ComponentPanelScoutingNotification>();

            cpbsr.marchStart.text = "(" + scout.startX + ", " + scout.startY + ")";
            cpbsr.marchDestination.text = "(" + scout.destinationX + ", " + scout.destinationY + ")";

            // Generic info if no city or not
            string messageString = emptyTileInfo.GetScriptLanguageEntry();

            // Add city info
            if (scout.city != null)
            {
                // Outposts get the outpost_text entry before their display name, while other
                // cities show the name alone.
                string cityName = string.Empty;
                if (scout.city.IsOutpost())
                    cityName = "outpost_text".GetScriptLanguageEntry() + " " + scout.city.GetDisplayName();
                else
                    cityName = scout.city.GetDisplayName();

                // The target counts as friendly only when targetAllianceUid is set and equals the
                // current player's alliance unique id. A null id gives the enemy color.
                bool isFriendly = (scout.targetAllianceUid != null && MeltaTro.Data.Player.GetCurrentPlayer().allianceUID.GetUniqueId() == scout.targetAllianceUid);
                string allianceColor = isFriendly ? TextUtils.friendlyHex : TextUtils.enemyHex;
                // Without a tag, only the owner name is shown. With tag ABC, the name is followed
                // by " [ABC]" in the alliance color.
                string allianceText = string.IsNullOrEmpty(scout.targetAllianceTag) ? scout.targetOwnerName : scout.targetOwnerName + TextUtils.AddColorTags(" [" + scout.targetAllianceTag + "]", allianceColor);
                // cityInfo takes the owner text as {0} and the city name as {1}.
                messageString = string.Format(cityInfo.GetScriptLanguageEntry(), allianceText, cityName);
            }
            else if (scout.location != null) // Add location info
            {
                messageString = string.Format(locationInfo.GetScriptLanguageEntry(), scout.location.Name.GetServerLanguageEntry());
            }
            else if (scout.targetAllianceUid != null) // Add alliance info
            {
                // A tile belonging to the player's own alliance keeps the empty tile message.
                if (MeltaTro.Data.Player.GetCurrentPlayer().allianceUID.GetUniqueId() != scout.targetAllianceUid)
                {
                    messageString = enemyAllianceTileInfo.GetScriptLanguageEntry();
                }
            }


            // Create title thumbnail.
            Sprite scoutThumb = ResourceManager.GetMarchIntentSpriteResource(EnumUtils.GetMarchObjectiveSpriteName(MarchIntent.AttackScout));

            // Set data for display
            SetBasicButtonNotificationData(notificationData, cpbsr, title.GetScriptLanguageEntry(), messageString, scoutThumb, buttonText.GetScriptLanguageEntry());

            // The intent text comes from the march's own intent, while the thumbnail above always
            // uses the AttackScout sprite.
            cpbsr.marchIntent.text = MarchResources.GetOperationText(scout.intent);
            cpbsr.scoutResearchLevel.text = researchLevelText.GetScriptLanguageEntry() + " " + "<color=white>" + scout.scoutLevel + "</color>";

            // Add button listener
            cpbsr.button.onClick.AddListener(() =>
            {
                // Each call adds a listener to the new card's button, and the lambda captures the
                // notification it was built from.
                OnButtonPress(notificationData);
            });

            return notification;
        }

        /// <summary>
        /// Called when the button is pressed
        /// </summary>
        public void OnButtonPress(InteractScoutMarchNotification notificationData)
        {
            // Init runs before Show, so the panel already holds this notification's report when it
            // appears.
            UIController uiController = UIController.GetUIController();
            ScoutingReportPanel scoutReportPanel = uiController.mainHudPanel.scoutReportPanel;
            scoutReportPanel.Init(notificationData);
            BelsaNex.ClientUnity.Activity.ActivityManager.Show(scoutReportPanel, true);
        }
	}
