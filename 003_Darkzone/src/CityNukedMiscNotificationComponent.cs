/*
 * Builds the basic notification card shown when one of the current player's cities or outposts is
 * nuked. The city is looked up by the uid carried in the notification, and the outpost flag picks
 * the words that fill the title and content templates. The filled strings and the shared nuke icon
 * then go to the base class's SetBasicNotificationData, which also sets the time label and the
 * unread styling.
 */
using UnityEngine;

using MeltaTro.Data;
using MeltaTro.Localization;

using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class CityNukedMiscNotificationComponent : NotificationComponent<CityNukedMiscNotification>
{
    [Translate ("{0} Nuked", false)]
    public const string titleTag = "notification_city_nuked_misc_title";
    [Translate ("{0} at ({1}, {2}) was nuked.", false)]
    public const string contentTag = "notification_city_nuked_misc_info";

    public override GameObject GetNotificationUI(CityNukedMiscNotification notificationData, Transform transform)
    {
        Player player = Player.GetCurrentPlayer();
        City fromCity = player.GetCity(notificationData.cityUid);

        // A city missing from the player gives null here, which counts as not an outpost, so
        // GetOutpostStructure below is only reached for a city that exists and is an outpost.
        bool isOutpost = (fromCity?.IsOutpost()).GetValueOrDefault();
        string fromTitle = isOutpost ? LanguageContext.GetScriptLanguageEntry("outpost_text") :
                                       LanguageContext.GetScriptLanguageEntry("city_text");
        string fromName = isOutpost ? LanguageContextHelper.GetStructureNameFromMold(fromCity.GetOutpostStructure().Subtype) :
                                      LanguageContext.GetScriptLanguageEntry("city_text");
                        
        string strTitle = string.Format(LanguageContext.GetScriptLanguageEntry(titleTag, titleTag), fromTitle);
        // The coordinates go in as plain strings; with the default template, targetX 120 and
        // targetY 45 give "... at (120, 45) was nuked."
        string strContent = string.Format(LanguageContext.GetScriptLanguageEntry(contentTag, contentTag), fromName, notificationData.targetX.ToString(), notificationData.targetY.ToString());

        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicNotificationPrefab, transform);
        ComponentPanelBasicNotification notification = notificationInstance.GetComponent<ComponentPanelBasicNotification>();

        MarchResources marchResources = ResourceManager.GetMarchResources();
        Sprite sourceIcon = marchResources.iconNuke;
        SetBasicNotificationData(notificationData, notification, strTitle, strContent, sourceIcon);

        return notificationInstance;
    }
}
