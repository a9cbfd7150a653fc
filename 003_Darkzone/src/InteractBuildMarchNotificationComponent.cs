/*
 * Builds the HUD notification for a march that constructed a structure. The title names the
 * structure through its localized mold name. The march panel lists the hero and units that went,
 * and the rewards section stays hidden.
 */
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Utils;
using UnityEngine;
using UnityEngine.UI;

public class InteractBuildMarchNotificationComponent : MarchNotificationComponent<InteractBuildMarchNotification>
{

    [Translate("{0} Constructed")]
    public const string title = "notification_interact_build_march_title";

    public InteractBuildMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(InteractBuildMarchNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
        ComponentPanelMarchNotification markNotification = notificationObject.GetComponent<ComponentPanelMarchNotification>();

        // The localized structure name fills {0} of the title text.
        string structureName = MeltaTro.Localization.LanguageContextHelper.GetStructureNameFromMold(notificationData.structureSubtype);
        string titleString = string.Format(LanguageContext.GetScriptLanguageEntry(title), structureName);

        SetMarchNotificationData(notificationData, markNotification, titleString, notificationData.intent, false);

        // Setup Units/Hero
        long marchSize = AddHero(markNotification, notificationData.hero);
        marchSize += AddUnitList(markNotification, notificationData.units);

        // The header shows the localized units title followed by the shortened march size in bold
        // light blue; the section is shown only when that size is positive.
        markNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + TextUtils.DisplayShortenedValue(marchSize) + ")</b></color>";
        markNotification.marchUnitsSection.SetActive(marchSize > 0);

        // Setup Rewards
        markNotification.marchRewardsSection.SetActive(false);

        return notificationObject;
    }
}
